/*
 * Main menu controller whose public methods serve as UI button handlers. Panels switch by setting
 * a CanvasGroup's alpha, interactable and blocksRaycasts together, so a hidden panel neither shows
 * nor takes clicks. Each handler plays the click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
    public CanvasGroup Main;
    public CanvasGroup Settings;
    public CanvasGroup HowtoPlay;
    public AudioSource MusicSource;
    public AudioSource ClickSource;

    public void Start()
    {
        MusicSource.Play();
    }

    public void PlayGame()
    {
        PlaySound();
        // Loads the next scene in build order, so the game scene must come right after the menu.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame()
    {
        PlaySound();
       Application.Quit();
    }

    public void SettingsMenu()
    {
        Main.alpha = 0;
        Main.interactable = false;
        Main.blocksRaycasts = false;
        Settings.alpha = 1;
        Settings.interactable = true;
        Settings.blocksRaycasts = true;
        PlaySound();
    }


    public void BackToMenu()
    {
        // Hides both sub-panels, whichever one was open, before showing Main.
        Settings.alpha = 0;
        Settings.interactable = false;
        Settings.blocksRaycasts = false;

        HowtoPlay.alpha = 0;
        HowtoPlay.interactable = false;
        HowtoPlay.blocksRaycasts = false;

        Main.alpha = 1;
        Main.interactable = true;
        Main.blocksRaycasts = true;
        PlaySound();

    }

    public void PlaySound()
    {
        ClickSource.Play();
    }

    public void HowToPlay()
    {
        HowtoPlay.alpha = 1;
        HowtoPlay.interactable = true;
        HowtoPlay.blocksRaycasts = true;
        Main.alpha = 0;
        Main.interactable = false;
        Main.blocksRaycasts = false;
        PlaySound();
    }
}
