using UnityEngine;

/// <summary>
/// Ties the regulator's output to its own repair level.
/// </summary>
public class PressureRegulatorBrokenEffect : MonoBehaviour, BrokenEffect
{
    PressureRegulatorScript pressureRegulator;

    public void restore()
    {
    }

    public void updateBreakage(float level)
    {
        // Level 100 gives the full base rate and level 0 gives none.
        pressureRegulator.setRegeneration(level);
    }

    // Start is called before the first frame update
    void Start()
    {
        pressureRegulator = GetComponent<PressureRegulatorScript>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
