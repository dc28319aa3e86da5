using FMODUnity;
using UnityEngine;

/// <summary>
/// Refills the room pressure each frame by a rate scaled by the repair level.
/// </summary>
public class PressureRegulatorScript : MonoBehaviour
{

    public float baseRegenerationRate = 0.1f;
    private float regenerationRate;
    PressureBehaviour pressureBehaviour;


    // Start is called before the first frame update
    void Start()
    {
        pressureBehaviour = GetComponentInParent<PressureBehaviour>();
        regenerationRate = baseRegenerationRate;
    }

    // Update is called once per frame
    void Update()
    {
        pressureBehaviour.increasePressure(Time.deltaTime * regenerationRate);
    }

    public void setRegeneration(float repairLevel)
    {

        regenerationRate = repairLevel * 0.01f * baseRegenerationRate;
    }
}
