/*
 * Plays sound effects and background music from clips loaded out of Resources, using two effect
 * sources and one music source set in the inspector. Init registers this component with
 * AudioController, which forwards its calls here. Each play call first checks the matching
 * AudioModel flag and returns silently when that flag is off.
 */
using UnityEngine;

public class AudioView : MonoBehaviour
{


    [SerializeField]
    private AudioSource audioSource_audio;
    [SerializeField]
    private AudioSource audioSource_audio1;
    [SerializeField]
    private AudioSource audioSource_music;

    public void Init()
    {
        AudioController.Init(this);
    }

    /// <summary>
    /// 使用AudioSource实现的
    /// </summary>
    public void PlayAudio(AudioClip ac, float sound_volume)
    {
        if (AudioModel.Instance.AudioState == false)
        {
            return;
        }
        // Two effect sources let two effects overlap. When the first source is busy, the new clip
        // goes to the second, cutting off whatever the second was playing.
        if (audioSource_audio.isPlaying)
        {
            audioSource_audio1.clip = ac;
            audioSource_audio1.Play();
            audioSource_audio1.volume = sound_volume;
        }
        else
        {
            audioSource_audio.clip = ac;
            audioSource_audio.Play();
            audioSource_audio.volume = sound_volume;
        }
        
    }
    /// <summary>
    /// 直接播放音效
    /// </summary>
    public void PlayAudioByName(string name, float sound_volume)
    {
        AudioClip ac = Resources.Load<AudioClip>("Sounds/" + name);
        PlayAudio(ac, sound_volume);
    }

    public void PlayMusic(AudioClip ac, float sound_volume)
    {
        if (AudioModel.Instance.MusicState == false)
        {
            return;
        }
        // Only one music track plays at a time, so the current one is stopped and replaced.
        if (audioSource_music.isPlaying) {
            audioSource_music.Stop();
        }
        audioSource_music.clip = ac;
        audioSource_music.Play();
        audioSource_music.volume = sound_volume;
    }
    /// <summary>
    /// 直接播放背景音乐
    /// </summary>
    public void PlayMusicByName(string name, float sound_volume)
    {
        AudioClip ac = Resources.Load<AudioClip>("Sounds/" + name);
        PlayMusic(ac, sound_volume);
    }

    public void StopSource()
    {
        if (audioSource_audio.isPlaying) {
            audioSource_audio.Stop();
        }
        if (audioSource_audio1.isPlaying) {
            audioSource_audio1.Stop();
        }
        
    }

    public void StopMusic() {
        if (audioSource_music.isPlaying) {
            audioSource_music.Stop();
        }
    }
}
