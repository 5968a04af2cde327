/*
 * Holds the game state and respawn position, and drives death, gift collection and scene changes.
 * Awake spawns Santa through the persistent instance, so each reloaded scene gets a player at the
 * last checkpoint; a newer copy then destroys itself. UpdateGameState pushes one state to Santa,
 * DialogueManager and AudioManager. GoDark and MerryChristmasScene store their scene in
 * currentScene, which NewGame reloads after a death.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class GameManager : Singleton<GameManager>
{
    public GameObject SantaPrefab;
    public MySceneManager.TransitionType TransitionEffect;

    [Header("Debug")]
    public bool DeleteAllKeys = false;

    [HideInInspector] public GameStates States;
    public enum GameStates
    {
        Playing,
        Speaking,
        Pausing,
        None
    }

    Vector3 respawnPos;

    void Awake()
    {
        // PlayerDead slows time to 0.5, and this reset undoes that after the reload.
        Time.timeScale = 1;
        // The first GameManager starts at the first checkpoint, which must be named "point (1)" in
        // the scene or Find returns null and this throws.
        if (instance == this)
        {
            respawnPos = GameObject.Find("point (1)").transform.position;
        }
        instance.InstantiateSanta();
        AudioManager.instance.OriginalVolume();

        if (FindObjectsOfType<GameManager>().Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        // Debug switch that clears all PlayerPrefs, including the flags that keep each dialogue to
        // a single showing.
        if (DeleteAllKeys)
        {
            PlayerPrefs.DeleteAll();
        }

        AudioManager.instance.Play("Main");

        DontDestroyOnLoad(this);
    }

    public void SetRespawnPoint(Transform t)
    {
        respawnPos = t.position;
    }

    public Vector3 GetRespawnPoint()
    {
        return respawnPos;
    }

    public void PlayerDead()
    {
        UpdateGameState(GameStates.None);
        Camera.main.GetComponent<Animation>().Play();
        Time.timeScale = 0.5f;
        // Invoke uses scaled time, so at timeScale 0.5 this 1 second delay takes about 2 real
        // seconds.
        Invoke("NewGame", 1f);
    }

    public void NewGame()
    {
        MySceneManager.instance.SwitchScene(TransitionEffect, currentScene);
    }

    public void CollectGift()
    {
        FindObjectOfType<Gift>().Collect();
        UpdateGameState(GameStates.Pausing);
        Invoke("GoDark", 2f);
    }

    public void LoadTranscript(string dialogue)
    {
        // The dialogue name doubles as a PlayerPrefs key, so each transcript loads only once until
        // Menu.Play or DeleteAllKeys clears the keys.
        if (PlayerPrefs.HasKey(dialogue) == false)
        {
            PlayerPrefs.SetInt(dialogue, 1);
            DialogueManager.instance.LoadTranscript(dialogue);
        }
    }

    string currentScene = "Main";
    public void GoDark()
    {
        currentScene = "Main_Dark";
        MySceneManager.instance.SwitchScene(MySceneManager.TransitionType.Fade, currentScene);
    }

    public void MerryChristmasScene()
    {
        currentScene = "End_MerryChristmas";
        AudioManager.instance.StopAllSound();
        MySceneManager.instance.SwitchScene(MySceneManager.TransitionType.Fade_White, currentScene);
    }

    public void UpdateGameState(GameStates state)
    {
        States = state;
        FindObjectOfType<Santa>().state = state;
        DialogueManager.instance.state = state;
        AudioManager.instance.state = state;
    }

    void InstantiateSanta()
    {
        GameObject go = Instantiate(SantaPrefab, GetRespawnPoint(), Quaternion.identity);
        Camera.main.GetComponent<Camera2DFollow>().target = go.transform;
        DialogueManager.instance.target = go.transform;
    }
}
