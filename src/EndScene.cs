using UnityEngine;

public class EndScene : MonoBehaviour
{
    void Start()
    {
        // The game is over: the next Play starts with a new GameManager, at point (1) and in Main.
        Destroy(GameManager.instance.gameObject);
        // Clears any fade still running from the previous scene before the end music starts.
        AudioManager.instance.ResetImmediately();
        AudioManager.instance.Play("End");
    }

    public void BackToMenu()
    {
        AudioManager.instance.StopAllSound();
        MySceneManager.instance.SwitchScene(MySceneManager.TransitionType.Circle_Rolling, "Menu");
    }
}
