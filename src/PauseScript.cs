/*
 * Pauses the game scene with the P key and switches between the pause panel and the pause settings
 * panel. Pausing sets Time.timeScale to 0. That stops the FixedUpdate steps and the Time.deltaTime
 * countdowns used by the game scripts. Resume and ReturnToMenu set it back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour
{
    public CanvasGroup MainPause;
    public CanvasGroup PauseSettings;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // The panels' alpha serves as the paused state.
            if (MainPause.alpha == 0 && PauseSettings.alpha == 0)
            {
                MainPause.alpha = 1;
                MainPause.interactable = true;
                MainPause.blocksRaycasts = true;
                Time.timeScale = 0;
            }
            else
            {
                // Pressing P while either panel is shown closes both and resumes.
                Resume();
            }
        }
    }

    public void ShowPauseSettings()
    {
        MainPause.alpha = 0;
        MainPause.interactable = false;
        MainPause.blocksRaycasts = false;
        PauseSettings.alpha = 1;
        PauseSettings.interactable = true;
        PauseSettings.blocksRaycasts = true;
    }


    public void BackToPause()
    {
        // Only swaps panels; time stays stopped until Resume.
        PauseSettings.alpha = 0;
        PauseSettings.interactable = false;
        PauseSettings.blocksRaycasts = false;


        MainPause.alpha = 1;
        MainPause.interactable = true;
        MainPause.blocksRaycasts = true;


    }



    public void Resume()
    {

        // Both panels are cleared so that the next P press reads as unpaused.
        MainPause.alpha = 0;
        MainPause.interactable = false;
        MainPause.blocksRaycasts = false;
        PauseSettings.alpha = 0;
        PauseSettings.interactable = false;
        PauseSettings.blocksRaycasts = false;
        Time.timeScale = 1f;
    }

    public void ReturnToMenu()
    {
        // Loads build index 0, the menu, with time running again.
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }
}
