using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows room pressure as the fill of this Image.
/// </summary>
public class PressureBarScript : MonoBehaviour
{

    public GameObject room;
    PressureBehaviour behaviour;

    // Start is called before the first frame update
    void Start()
    {
        behaviour = room.GetComponent<PressureBehaviour>();
    }

    // Update is called once per frame
    void Update()
    {
        if (behaviour.pressure == 0)
        {
            this.GetComponent<Image>().fillAmount = 0;
        }
        else
        {
            // Pressure is already kept between 0 and 1, so it is used as the fill with no scaling.
            this.GetComponent<Image>().fillAmount = behaviour.pressure;
        }
        
    }

}
