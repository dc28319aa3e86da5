using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows player oxygen, on a 0 to 100 scale, as the fill of this Image.
/// </summary>
public class OxygenLevelBarScript : MonoBehaviour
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
        if (behaviour.oxygen == 0)
        {
            this.GetComponent<Image>().fillAmount = 0;
        }
        else
        {
            // Oxygen is a float, so 40 gives a fill of 0.4.
            this.GetComponent<Image>().fillAmount = behaviour.oxygen / 100;
        }

    }

}
