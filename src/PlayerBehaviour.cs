/*
 * Drives the player: WASD thrust, left mouse repairs the nearest repairable and right mouse aims
 * the torso. It also tracks health and oxygen. PressureBehaviour calls depleteOxygen or
 * regenerateOxygen each frame. Once oxygen has stayed at 0 for timeBeforeSuffocation seconds,
 * health drains.
 */
using FMODUnity;
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour
{
    /* The thruster force parameter. */
    public float thrusterForce = 20;
    public float repairRate = 10;
    public float repairDistance = 1;

    public float health = 100f;
    public float oxygen = 100f;
    /* Amount of oxygen depleted per second from pressure at 0. */
    public float oxygenDepletionRate = 1f;
    /* Amount of oxygen regenerated per second from pressure at 1. */
    public float oxygenRegenerationRate = 1f;
    /* Time in seconds before the player starts a suffocation. */
    public float timeBeforeSuffocation = 10f;
    /* Time in seconds to lose all health while in suffocation. */
    public float suffocationRate = 20f;
    /// <summary>
    /// -1 means oxygen has not reached 0; the first frame it does stores the time here.
    /// </summary>
    private float oxygenDepletedTime = -1;
    /* The physics rigidbody of this player. */
    private Rigidbody2D rb;
    private RepairableManager repairableManager;
    private StudioEventEmitter soundEmitter;

    

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponentInChildren<Rigidbody2D>();
        repairableManager = RepairableManager.getManager();
        soundEmitter = GetComponent<StudioEventEmitter>();
    }

    // Update is called once per frame
    void Update()
    {
        controls();

        if (oxygen == 0)
        {
            if (oxygenDepletedTime < 0)
            {
                oxygenDepletedTime = Time.time;
                // The frame that stores the time does no suffocation check.
                return;
            }
            if (Time.time - oxygenDepletedTime > timeBeforeSuffocation)
            {
                // Health falls by 100/suffocationRate per second; at 20 it falls 5 per second and
                // empties in 20 s.
                health -= Time.deltaTime * 100 / suffocationRate;
                health = health < 0 ? 0 : health;

            }


        }
    }

    void controls()
    {
        float xDir = 0;
        float yDir = 0;
        if (Input.GetKey("d"))
            xDir++;
        if (Input.GetKey("a"))
            xDir--;
        if (Input.GetKey("w"))
            yDir++;
        if (Input.GetKey("s"))
            yDir--;

        // Normalising keeps diagonal thrust as strong as straight thrust; with no key held, the
        // zero vector stays zero.
        rb.velocity += new Vector2(xDir, yDir).normalized * thrusterForce * Time.deltaTime;

        if (Input.GetMouseButton(0))
        {
            attemptRepair();
        }

        if (Input.GetMouseButton(1))
        {
            Transform torso = transform.GetChild(0);
            Vector2 dir = (Vector2) Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)) - new Vector2(torso.position.x, torso.position.y);
            dir.Normalize();
            float newRot = Mathf.Acos(dir.x);
            // Acos gives only 0 to π, so negative y is mirrored. For dir (0,-1), π/2 becomes 3π/2,
            // which is 270°.
            newRot = dir.y < 0 ? 2 * Mathf.PI - newRot : newRot;
            torso.eulerAngles = new Vector3(0, 0, newRot * 180 / Mathf.PI);
            // Zeroing spin keeps physics from turning the body away from the aim.
            rb.angularVelocity = 0;
        }
    }

    void attemptRepair()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
        Repairable closestRepairable = null;
        // A distance of -1 marks no candidate yet, so the first repairable is taken.
        float tempDistance, distance = -1;
        foreach ( Repairable repairable in repairableManager.getRepairables() )
        {
            Vector2 rPos = repairable.transform.position;
            tempDistance = (mousePos - rPos).magnitude;
            if (tempDistance < distance || distance < 0)
            {
                closestRepairable = repairable;
                distance = tempDistance;
            }
        }

        if (closestRepairable != null) {

            Vector2 cRPos = new Vector2(closestRepairable.transform.position.x, closestRepairable.transform.position.y);
            // The body and the cursor must both be within repairDistance of the nearest part.
            if ((rb.position - cRPos).magnitude < repairDistance)
            {
                if ((mousePos - cRPos).magnitude < repairDistance)
                {
                    closestRepairable.repair(repairRate * Time.deltaTime);
                    // The sound starts only if it is not already playing and the part is not fully
                    // repaired.
                    if (!soundEmitter.IsPlaying() && closestRepairable.repairLevel != 100 )
                        soundEmitter.Play();
                }
            }
        }
    }

    /**
     * Get the repair rate of this player.
     */
    public float getRepairRate()
    {
        return repairRate;
    }

    public void depleteOxygen( float pressure )
    {
        // Only called below pressure 0.5: pressure 0 drains 10×rate per second, 0.49 drains about
        // 7.1×rate.
        oxygen -= oxygenDepletionRate * Mathf.Sqrt(( 100 - pressure * 100 )) * Time.deltaTime;
        oxygen = oxygen < 0 ? 0 : oxygen;
    }

    public void regenerateOxygen(float pressure)
    {
        // Only called from pressure 0.5 up: pressure 1 regenerates 50×rate per second, pressure
        // 0.5 regenerates nothing.
        oxygen += oxygenRegenerationRate * (pressure * 100 - 50) * Time.deltaTime;
        oxygen = oxygen > 100 ? 100 : oxygen;
    }
}
