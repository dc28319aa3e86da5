/*
 * Scripts a monster collision once every repairable stops decaying. Three seconds later it kicks
 * all registered rigidbodies, empties every repairable and spins the object. It roars after two
 * seconds, then reverses the push and spins up from four to 4.5 seconds, and finally winds the
 * spin down. applyPhysics turns the object and the push direction together each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class MonsterEven : MonoBehaviour
{
    private bool triggered;
    /// <summary>
    /// Holds the time at which every repairable first had zero decay rate; -1 means that has not
    /// happened yet.
    /// </summary>
    private float triggerTime = -1;

    private bool departed;
    private float t0;
    private PhysicsManager physics;

    // Rotation
    public float collisionRotationRate;
    public float departureRotationRate;
    private float rotationRate;   // [degrees/second]
    public Vector2 velocityDirection;
    public float collisionVelocity;
    public float departureVelocity;


    // Repairables
    public List<GameObject> repairables;
    private bool roared;

    void Start()
    {
        physics = PhysicsManager.getManager();
    }

    void Update()
    {
        applyPhysics();
        checkTrigger();
        if (triggered)
        {
            float timeElapsed = Time.time - t0;
            // From 0.25 to 0.45 s the spin rate falls as a square root from full to 0. At 0.35 s
            // the factor is sqrt(0.5), about 0.71. Before 0.25 s the rate stays at
            // collisionRotationRate.
            if (timeElapsed > 0.25 && timeElapsed < 0.45)
                rotationRate = Mathf.Sqrt(1 - 5 * (timeElapsed - 0.25f)) * collisionRotationRate;
            else if (timeElapsed < 4)
            {
                // The fall ends at 0, whatever rate the last frame before 0.45 s left.
                if (timeElapsed >= 0.45)
                    rotationRate = 0;
                roar(timeElapsed);
            }
            else if (timeElapsed < 4.5)
            {
                // The first frame of the departure turns the push around, once.
                if (!departed)
                    departure();
                // Adding departureVelocity·dt/0.5 each frame for 0.5 s gives about one
                // departureVelocity in total; the spin ramps up the same way.
                foreach (Rigidbody2D rb in physics.getRigidbodies())
                    rb.velocity += (velocityDirection * departureVelocity) * Time.deltaTime / 0.5f;
                rotationRate += departureRotationRate * Time.deltaTime / 0.5f;
            }
            // Stop rotation
            else if (rotationRate <= 1)
                rotationRate = 0;
            // Slow down
            else
                rotationRate = departureRotationRate / Mathf.Pow(timeElapsed - 4, 2);
        }
    }

    void checkTrigger()
    {
        if (triggered)
            return;
        // 3 seconds after all consumables are repaired, first encounter time
        if (triggerTime > 0 && Time.time - triggerTime > 3)
        {
            triggered = true;
            t0 = Time.time;
            initialBang();
        }
        else
        {
            foreach (GameObject repairableObject in repairables)
            {
                if (repairableObject.GetComponent<Repairable>().decayRate > 0)
                    return;
            }
            // The first stamp is kept, so the three-second wait counts from the moment decay first
            // stopped everywhere.
            triggerTime = triggerTime > 0 ? triggerTime : Time.time;
        }
    }

    void applyPhysics()
    {
        // Apply rotation
        transform.Rotate(new Vector3(0, 0, 1), rotationRate * Time.deltaTime);
        // Rotating the push direction by the same angle keeps pushes aligned with the turned
        // object.
        velocityDirection = Quaternion.AngleAxis(rotationRate * Time.deltaTime, new Vector3(0, 0, 1)) * velocityDirection;
    }

    void initialBang()
    {
        rotationRate = collisionRotationRate;
        // Taking 100 off every repairable drops each one to 0, which clamps there.
        RepairableManager.getManager().decayAll(100);
        RuntimeManager.PlayOneShot("event:/Props/Explosion");
        RuntimeManager.PlayOneShot("event:/Sountrack/Eerie");
        foreach (Rigidbody2D rb in physics.getRigidbodies())
        {
            rb.velocity += velocityDirection * collisionVelocity;
        }
    }

    void roar(float t)
    {
        if (!roared && t > 2)
        {
            RuntimeManager.PlayOneShot("event:/Enemies/Alien");
            roared = true;
        }
    }

    void departure()
    {
        velocityDirection = -velocityDirection;
        departed = true;
    }
}
