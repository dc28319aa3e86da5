using UnityEngine;

/// <summary>
/// Holds no behaviour; the Start and Update stubs do nothing.
/// </summary>
public class CameraBehaviour : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }




}
