/*
 * Keeps the single list of repairables and calls each one's per-frame decay. decayAll applies a
 * one-off loss to every part at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class RepairableManager : MonoBehaviour
{
    private static RepairableManager repairableManager;
    private ArrayList repairables;

    public static RepairableManager getManager()
    {
        return repairableManager;
    }

    private void Awake()
    {
        // A second instance throws rather than silently replacing the registry that parts
        // registered into.
        if (repairableManager != null)
            throw new Exception("Multiple repairableManagers were created");

        // Set in Awake so that Repairable.Start can register.
        repairableManager = this;
        repairables = new ArrayList();
    }

    public void addRepairable(Repairable repairable)
    {
        repairables.Add(repairable);
    }

    public ArrayList getRepairables()
    {
        return repairables;
    }

    void Update()
    {
        foreach ( Repairable repairable in repairables )
            repairable.decay();
    }

    /// <summary>
    /// Takes amount off every part at once rather than per second.
    /// </summary>
    public void decayAll(float amount)
    {
        foreach (Repairable repairable in repairables)
        {
            // Each part loses the amount immediately; MonsterEven passes 100 to empty them all.
            repairable.decay(amount);
        }
    }
}
