using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows player health, on a 0 to 100 scale, as the fill of this Image.
/// </summary>
public class HealthBarScript : MonoBehaviour
{

    public GameObject player;
    PlayerBehaviour behaviour;

    // Start is called before the first frame update
    void Start()
    {
        behaviour = player.GetComponent<PlayerBehaviour>();
    }

    // Update is called once per frame
    void Update()
    {
        if (behaviour.health == 0)
        {
            this.GetComponent<Image>().fillAmount = 0;
        }
        else
        {
            // Health is a float, so dividing by 100 gives a fill from 0 to 1, e.g. 75 gives 0.75.
            this.GetComponent<Image>().fillAmount = behaviour.health / 100;
        }
        
    }

}
