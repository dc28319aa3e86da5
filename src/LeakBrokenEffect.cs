/*
 * Models a hull leak whose strength falls as its repair level rises. Each frame it pulls every
 * rigidbody in the physics registry toward the leak and drains the parent room's pressure, both
 * scaled by room pressure and leak strength. Its hiss sound follows the same strength. Repairable
 * drives it through updateBreakage.
 */
using FMODUnity;
using UnityEngine;

public class LeakBrokenEffect : MonoBehaviour, BrokenEffect {

    public GameObject player;

    private Rigidbody2D playerRB;
    public float depressurizationRate;
    public static float attractionMultiplier = 100;
    /// <summary>
    /// The leak strength runs from 0 to 1 and stays 0 until updateBreakage first runs.
    /// </summary>
    float multiplier;

    PressureBehaviour pressureBehaviour;
    PhysicsManager physics;

    StudioEventEmitter emitter;

    public void updateBreakage(float level)
    {
        // Repair level 100 gives 0 and level 0 gives 1; level 40 gives 0.6.
        multiplier = 1 - level * 0.01f;
        if (multiplier == 0 && emitter.IsPlaying())
        {
            emitter.Stop();
        }
        else if (multiplier > 0 && !emitter.IsPlaying())
        {
            emitter.Play();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        playerRB = player.GetComponentInChildren<Rigidbody2D>();
        pressureBehaviour = GetComponentInParent<PressureBehaviour>();
        physics = PhysicsManager.getManager();
        emitter = this.gameObject.GetComponent<StudioEventEmitter>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 position = this.gameObject.transform.position;
        foreach ( Rigidbody2D rb in physics.getRigidbodies() )
        {
            Vector2 direction = position - rb.position;
            float distance = direction.magnitude;
            // The direction vector is not normalised, so the pull falls off roughly as one over
            // distance. Clamping the squared distance at 1 stops bodies near the hole getting huge
            // kicks.
            float distance2 = distance >= 1 ? distance * distance : 1;
            rb.velocity += (pressureBehaviour.pressure * direction * multiplier * attractionMultiplier * Time.deltaTime) / ( distance2 * rb.mass );
        }
        
        pressureBehaviour.decreasePressure( depressurizationRate * multiplier * Time.deltaTime );

        // With a strength of 0.5 at full pressure, the volume is 0.5^0.3, about 0.81, so quiet
        // leaks stay audible.
        emitter.SetParameter("Volume", Mathf.Pow(multiplier * pressureBehaviour.pressure, 0.3f));
    }

    public void restore()
    {
    }
}
