using UnityEngine;

public class EndScene : MonoBehaviour
{
    void Start()
    {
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
