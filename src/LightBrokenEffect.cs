/*
 * Dims the light on this object according to the repair level that Repairable passes in, and
 * returns it to its starting intensity on restore.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightBrokenEffect : MonoBehaviour, BrokenEffect {

    private Light lightComponent;
    private float baseIntensity;
    public List<Vector2> repairLevel_lightLevel;

    public void updateBreakage(float level)
    {
        float multiplier = 1;
        // The last entry whose x is at least the level wins, so list order matters. With
        // (50,0.5),(20,0.1) and level 10, the factor is 0.1.
        foreach (Vector2 breakage in repairLevel_lightLevel)
        {
            if (level <= breakage.x)
                multiplier = breakage.y;
        }
        lightComponent.intensity = baseIntensity * multiplier;
    }

    // Start is called before the first frame update
    void Start()
    {
        lightComponent = GetComponent<Light>();
        baseIntensity = lightComponent.intensity;
    }

    public void restore()
    {
        lightComponent.intensity = baseIntensity;
    }
}
