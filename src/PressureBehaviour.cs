/*
 * Holds a room's pressure between 0 and 1, which leaks lower and the regulator raises. Each frame
 * it drains the player's oxygen below 0.5 and refills it from 0.5 up.
 */
using UnityEngine;

public class PressureBehaviour : MonoBehaviour
{
    public GameObject player;
    private PlayerBehaviour playerBehaviour;
    public float pressure = 1f;
    private void reducePressure(float amount)
    {
        pressure -= amount;
        pressure = pressure < 0 ? 0 : pressure;
    }

    public void Start()
    {
        playerBehaviour = player.GetComponent<PlayerBehaviour>();
    }

    public void Update()
    {
        // Suffocation
        if (pressure < 0.5f)
        {
            playerBehaviour.depleteOxygen(pressure);
        }

        // Regeneration
        if (pressure >= 0.5f )
        {
            // At exactly 0.5 this branch runs with a zero regeneration rate.
            playerBehaviour.regenerateOxygen(pressure);
        }

    }

    /**
     * Decreasing the pressure in the hole
     */
    public void decreasePressure(float amount)
    {
        pressure -= amount;
        pressure = pressure < 0 ? 0 : pressure;
    }

    /**
     * Increasing the pressure in the hole
     */
    public void increasePressure( float amount)
    {
        pressure += amount;
        // The clamp keeps the regulator from pushing pressure past 1.
        pressure = pressure > 1 ? 1 : pressure;
    }
}
