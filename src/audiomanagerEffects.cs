/*
 * Holds the sound effects: Awake gives each Sound its own AudioSource on this object, Update keeps
 * every source at the stored effects volume, and Play and Stop look a Sound up by name.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class audiomanagerEffects : MonoBehaviour
{
    public bool soundisplaying;
    public Sound[] sounds;

    public static audiomanagerEffects instance;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = PlayerPrefs.GetFloat("effectsvolume", 0.5f);
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }
    private void Update()
    {
        foreach (Sound s in sounds)
        {
            s.source.volume = PlayerPrefs.GetFloat("effectsvolume", 0.5f);
        }
    }
    public void Play(string name)
    {
        // A name with no match leaves s null and the next line throws.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Play();
        soundisplaying = true;
        // soundisplaying is cleared by ClipEnded once the clip's length in seconds has passed.
        Invoke("ClipEnded", s.source.clip.length);
        
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Stop();
        soundisplaying = false;
    }

    public void ClipEnded()
    {
        soundisplaying = false;
    }

}
