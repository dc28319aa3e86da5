/*
 * Registers this object's Rigidbody2D with PhysicsManager, so leaks and the monster can push it.
 */
using UnityEngine;

public class PhysicsObject : MonoBehaviour
{

    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        PhysicsManager.getManager().addRigidBody(rb);
    }

    public Rigidbody2D getRB()
    {
        return rb;
    }

    void OnCollisionEnter2D( Collision2D collision )
    {
    }
}
