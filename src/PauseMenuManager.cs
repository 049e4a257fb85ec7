/*
 * Escape toggles a pause menu by switching GameManager to PauseMenu and back to the state that was
 * active before. The other methods reload the level, leave for the menu scene, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuManager : MonoBehaviour
{
    public GameObject pauseMenu;
    private GameState previousGameState;
    private string sceneReset;
    public string sceneMenu;

    void Start()
    {
        // The scene this manager started in, which ResetLevel reloads.
        sceneReset = SceneManager.GetActiveScene().name;
        pauseMenu.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameManager.s.gameState == GameState.PauseMenu)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }

    public void PauseGame()
    {
        pauseMenu.SetActive(true);
        // Remembered so ResumeGame returns to the same state.
        previousGameState = GameManager.s.gameState;
        GameManager.s.ChangeGameState(GameState.PauseMenu);
    }

    public void ResumeGame()
    {
        pauseMenu.SetActive(false);
        GameManager.s.ChangeGameState(previousGameState);
    }

    public void ResetLevel()
    {
        // Both singletons are cleared before the reload so the reloaded scene's instances can
        // claim them.
        GameManager.s.DestroySingleton();
        NeutronHandler.singleton.DestroySingleton();

        SceneManager.LoadScene(sceneReset);
    }

    public void GoBackToMenu()
    {
        GameManager.s.ChangeGameState(GameState.Transition);
        // Time scale is restored to 1 before leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene(sceneMenu);
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void QuitGame()
    {
        Application.Quit();
        Debug.Log("Quited");
    }
}
