/*
 * Names of sound clips, kept as static strings. AudioView loads each one from the Resources path
 * "Sounds/" plus the name, so every value must match a clip name there.
 */
using UnityEngine;

public class AudioTags
{
    public AudioTags()
    {
    }

    public static string Bgm = "Bgm";

    public static string winClose = "winClose";
    public static string winOpen = "winOpen";
    public static string feedback = "feedback";
    public static string redPack = "redPack";
    public static string spinWheel = "spinWheel";
    public static string award = "award";
    public static string cashOut = "cashOut";
    public static string coin = "coin";
    public static string crowDown = "crowDown";
    public static string crowMove = "crowMove";
    public static string crowUp = "crowUp";
    public static string task = "task";
}
