/*
 * Switches scenes in two steps. SwitchScene stores the target name and plays a transition clip on
 * this object's Animation. _ChangeScene then loads the stored scene asynchronously, so it must be
 * called after SwitchScene has set the name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MySceneManager : Singleton<MySceneManager>
{
    Animation anim;
    string targetSceneName;

    private void Awake()
    {
        if (FindObjectsOfType<MySceneManager>().Length > 1)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);

        anim = GetComponent<Animation>();
    }

    public enum TransitionType
    {
        Fade,
        Circle_Rolling,
        Fade_White
    }
    public void SwitchScene(TransitionType ttype, string TargetSceneName)
    {
        targetSceneName = TargetSceneName;

        // Each enum value plays the clip of the identical name, so renaming one means renaming the
        // other.
        switch (ttype)
        {
            case TransitionType.Fade:
                anim.Play("Fade");
                break;
            case TransitionType.Circle_Rolling:
                anim.Play("Circle_Rolling");
                break;
            case TransitionType.Fade_White:
                anim.Play("Fade_White");
                break;
        }
    }

    public void _ChangeScene()
    {
        SceneManager.LoadSceneAsync(targetSceneName);
    }
}
