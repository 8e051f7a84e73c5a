/*
 * Plays clips loaded by resource path through two AudioSource components, one for music and one
 * for short sounds, reached through a static instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager Am;
    public static AudioManager Instance {
        get { return Am; }
    }

    public AudioSource MusicPlayer;
    public AudioSource SoundPlayer;

    void Start() {
        // Instance stays null until this Start has run.
        Am = this;
    }

    void Update() {

    }

    public void PlayMusic(string name) {
        // A music request while music is already playing is ignored.
        if (MusicPlayer.isPlaying == false) {
            MusicPlayer.clip = Resources.Load<AudioClip>(name);
            MusicPlayer.Play();
        }
    }

    public void PlaySound(string name) {
        SoundPlayer.Stop();
        AudioClip audioClip = Resources.Load<AudioClip>(name);
        SoundPlayer.clip = audioClip;
        SoundPlayer.PlayOneShot(audioClip); 
    }

}
