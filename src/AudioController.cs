/*
 * Forwards sound requests to the one AudioView registered through Init, which is kept in a static
 * field, so Init must run before any play or stop call. The stop calls also clear the matching
 * AudioModel flag. AudioView then ignores later play requests of that kind until the flag is set
 * true again.
 */
using Assets.script.Config;
using UnityEngine;
using UnityEngine.UI;

public class AudioController 
{
    private static AudioController _instance;

    public static AudioController Instance {
        get {
            if (_instance == null) {
                _instance = new AudioController();
            }
            return _instance;

        }
    }

    private static AudioView audioView;

    public static void Init(AudioView value)
    {
        audioView = value;
    }

    public void PlayAudioByName(string name,float sound_volume=1)
    {
        audioView.PlayAudioByName(name, sound_volume);
    }

    public void PlayMusicByName(string name, float sound_volume = 1)
    {
        audioView.PlayMusicByName(name, sound_volume);
    }

    public void StopSource()
    {
        AudioModel.Instance.AudioState = false;
        audioView.StopSource();
    }
    public void StopMusic()
    {
        AudioModel.Instance.MusicState = false;
        audioView.StopMusic();
    }
}
