/*
 * Holds the sound-effect and background-music on/off flags in a lazily created singleton. Both
 * flags start true, and AudioView checks them before playing anything.
 */
using Assets.script.Config;
using UnityEngine;

public class AudioModel  
{
    public bool MusicState
    {
        get { return musicState; }
        set { musicState = value; }
    }

    public bool AudioState
    {
        get { return audioState; }
        set { audioState = value; }
    }

    //背景音乐开关
    bool musicState = true;
    //音效开关
    bool audioState = true;



    static AudioModel _instance;

    public static AudioModel Instance {
        get { return _instance ?? (_instance = new AudioModel()); }
    }

}
