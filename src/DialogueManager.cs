/*
 * Shows a dialogue box that follows a target and steps through a transcript, one line per key
 * press. LoadTranscript picks a string array by name and starts the LoadDialogue coroutine. The
 * coroutine sets the game to Speaking, pulls lines from GetNextDialogue through the shared ptr
 * cursor, and returns to Playing when it gets an empty string. Lines starting with '#' are run as
 * commands that switch the game to Pausing, and text lines only advance while this component's
 * state field equals Speaking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;

public class DialogueManager : Singleton<DialogueManager> {
    public Text text;

    [Header("Tracking Player")]
    public Vector3 offset;

    [HideInInspector]
    public GameManager.GameStates state = new GameManager.GameStates();

    [HideInInspector]
    public Transform target;

    private SpriteRenderer sr;
    /// <summary>
    /// Index of the next unread entry in currentDialogue; reset to 0 by each LoadDialogue call.
    /// </summary>
    private int ptr = 0;
    private string[] currentDialogue;

    private Animation anim;
    // Start is called before the first frame update
    void Start() {
        sr = GetComponent<SpriteRenderer>();
        sr.enabled = false;
        text.text = "";
        anim = GetComponent<Animation>();
    }

    private void LateUpdate() {
        // Runs in LateUpdate so the box follows the target after it has moved this frame; target
        // must be assigned before the first frame.
        transform.position = target.position + offset;
    }

    /// <summary>
    /// An unknown name starts no coroutine and leaves the game state unchanged.
    /// </summary>
    public void LoadTranscript(string name) {
        switch (name) {
            case "opening":
                StartCoroutine(LoadDialogue(Transcript.opening));
                break;
            case "meet_ghost":
                StartCoroutine(LoadDialogue(Transcript.meet_ghost));
                break;
            case "collect_gift_1":
                StartCoroutine(LoadDialogue(Transcript.collect_gift_1));
                break;
            case "collect_gift_2":
                StartCoroutine(LoadDialogue(Transcript.collect_gift_2));
                break;
            case "KnockKnock":
                StartCoroutine(LoadDialogue(Transcript.KnockKnock));
                break;
            default:
                break;
        }
    }

    private IEnumerator LoadDialogue(string[] dialogues) {
        GameManager.instance.UpdateGameState(GameManager.GameStates.Speaking);
        currentDialogue = dialogues;
        ptr = 0;
        var dialogue = GetNextDialogue();
        // An empty string ends the dialogue, so an empty entry in a transcript also stops it
        // there.
        while (dialogue != "") {
            if (state != GameManager.GameStates.Speaking)
                yield return new WaitForEndOfFrame();
            else {
                if (Input.anyKey) {
                    sr.enabled = true;
                    Debug.Log("DisplayDialogue " + ptr);
                    anim.Play("DialoguePopUp");
                    Display(dialogue);
                    dialogue = GetNextDialogue();
                    // The one-second pause keeps a held key from racing through several lines.
                    yield return new WaitForSeconds(1f);
                }
                yield return new WaitForEndOfFrame();
            }
        }
        sr.enabled = false;
        text.text = "";
        GameManager.instance.UpdateGameState(GameManager.GameStates.Playing);
    }

    public void Display(string dialogue) {
        text.text = dialogue;
    }

    /// <summary>
    /// Returns the next text line after running any '#' commands before it, or "" when none remain.
    /// </summary>
    public string GetNextDialogue() {
        if (ptr >= currentDialogue.Length)
            return "";
        //skip commands
        while (ptr < currentDialogue.Length && currentDialogue[ptr].Length > 0 && currentDialogue[ptr][0] == '#')
        {
            switch (currentDialogue[ptr].TrimStart('#'))
            {
                case "Camera to gift":
                    GameManager.instance.UpdateGameState(GameManager.GameStates.Pausing);
                    FindObjectOfType<Camera2DFollow> ().PlayAnim("Camera_to_gift");
                    break;
                case "Camera to ghost":
                    GameManager.instance.UpdateGameState(GameManager.GameStates.Pausing);
                    FindObjectOfType<Camera2DFollow>().PlayAnim("Camera_to_ghost");
                    break;
                case "Camera to house":
                    GameManager.instance.UpdateGameState(GameManager.GameStates.Pausing);
                    FindObjectOfType<Camera2DFollow>().PlayAnim("Camera_to_house");
                    break;
                case "Merry Christmas":
                    GameManager.instance.UpdateGameState(GameManager.GameStates.Pausing);
                    GameManager.instance.MerryChristmasScene();
                    break;
                default:
                    break;
            }
            ptr++;
        }
        // For {"#Camera to gift", "Hi"} from ptr 0, the loop runs the command and leaves ptr at 1,
        // this makes it 2, and "Hi" is returned. A trailing command leaves ptr at Length, so this
        // makes it Length+1 and "" is returned.
        ptr++;
        if (ptr > currentDialogue.Length)
            return "";
        return currentDialogue[ptr-1];
    }
}
