using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a list of fly-by prefabs; Start and FixedUpdate do nothing yet.
/// </summary>
public class FlyBySpawner : MonoBehaviour
{
    public List<GameObject> flyBys = new List<GameObject>();

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void FixedUpdate()
    {

    }
}
