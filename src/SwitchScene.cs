/*
 * Loads the menu, build index 0, when the player's health reaches 0 or Ctrl+R is held, and quits
 * on Escape. Its public methods load scenes by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchScene : MonoBehaviour
{
    public GameObject player;
    PlayerBehaviour behaviour;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the load is requested on each frame that health stays at or
        // below 0.
        if (player.GetComponent<PlayerBehaviour>().health <= 0)
        {
            ReturnToMenu();
        }
        if ((Input.GetKey(KeyCode.R) && Input.GetKey(KeyCode.LeftControl)))
        {
            ReturnToMenu();
        }

        // Quit game
        if ((Input.GetKey(KeyCode.Escape)))
        {
            QuitGame();
        }
    }

    public void StartGameTutorial()
    {
        SceneManager.LoadScene(1);
    }

    public void StartGame()
    {
        SceneManager.LoadScene(2);
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void Credits()
    {

    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
