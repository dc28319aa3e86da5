/*
 * Keeps a single scene-wide list of the Rigidbody2D components that leak and monster effects push.
 */
using FMODUnity;
using System;
using System.Collections;
using UnityEngine;

public class PhysicsManager : MonoBehaviour
{
    private static PhysicsManager manager;
    private ArrayList rigidBodies;

    public static PhysicsManager getManager()
    {
        return manager;
    }

    private void Awake()
    {
        if (manager != null)
            throw new Exception("Multiple repairableManagers were created");

        // Set in Awake so that PhysicsObject.Start calls can already find it.
        manager = this;
        rigidBodies = new ArrayList();
    }

    public void addRigidBody(Rigidbody2D rb)
    {
        rigidBodies.Add(rb);
    }

    public ArrayList getRigidbodies()
    {
        // Callers get the live list, not a copy.
        return rigidBodies;
    }
}
