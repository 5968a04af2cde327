/*
 * Handles the main menu buttons: Play starts a fresh game in Main, and the other methods toggle
 * the help panel or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject HowToPlayPanel;

    public void Play()
    {
        // Clearing PlayerPrefs lets every dialogue play again.
        PlayerPrefs.DeleteAll();
        AudioManager.instance.StopAllSound();
        MySceneManager.instance.SwitchScene(MySceneManager.TransitionType.Circle_Rolling, "Main");
    }

    public void HowToPlay()
    {
        HowToPlayPanel.SetActive(true);
    }

    public void ReturnMenu()
    {
        HowToPlayPanel.SetActive(false);
    }

    public void Exit()
    {
        Debug.Log("Quit!");
        Application.Quit();
    }
}
