/*
 * Plays the attached FMOD emitter repeatedly, with each gap drawn at random between range_lower
 * and range_upper seconds.
 */
using UnityEngine;
using FMODUnity;

public class AtmosphereScript : MonoBehaviour
{

    public float range_lower = 1;
    public float range_upper = 2;
    private float nextSound;
    StudioEventEmitter emitter;

    void Start()
    {
        nextSound = Time.time + Random.Range(range_lower, range_upper);
        emitter = GetComponent<StudioEventEmitter>(); 
    }

    void Update()
    {
        if (Time.time >= nextSound)
        {
            emitter.Play();
            // The next gap is measured from this play, so intervals never overlap.
            nextSound = Time.time + Random.Range(range_lower, range_upper);
        }
    }
}
