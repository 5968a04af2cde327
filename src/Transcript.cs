/*
 * Stores dialogue as public static string arrays, one per story moment, with each line kept in the
 * order written.
 */
using UnityEngine;

public class Transcript
{
    /// <summary>
    /// Entries starting with "#" sit among the spoken lines, so any reader of these arrays meets
    /// them in sequence with the rest.
    /// </summary>
    public static string[] opening = { "Busy day, Christmas!", "As Santa, people's gifts are counting on me!", "Hohoho, another house!", "Merry Chris...", "...?", "Hmmm.", "Nononono...", "I have no more gifts left!", "...Wait.", "There!", 
        "#Camera to gift", "Alright, what about let us take that...", "And bring it to this house?" };

    public static string[] meet_ghost = { "No! The ghost!", "#Camera to ghost", "How can there be ghosts here?!", "Anyway, I have to be careful...", "not to touch them." };

    public static string[] collect_gift_1 = { "Yesss! At last...", "Let me put that in my bag..." };

    public static string[] collect_gift_2 = { "???", "Oh no, the moon just stops shining!", "Now everything became pitch black!", "But I think I still need to give the gift...", "...to these people.", "#Camera to house",
        "And thanks god, I can still see things around me.", "Let's go!" };

    public static string[] KnockKnock = { "Knock knock.", "Hello there...", "Merry...", "#Merry Christmas" };
}
