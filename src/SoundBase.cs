/*
 * Keeps one persistent audio source for button and game sounds across scene loads, muted when the
 * stored Sound setting is 1. Later copies destroy themselves, so SoundBase.Instance stays the
 * first one.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundBase : MonoBehaviour
{
    void Awake()
    {
        if (transform.parent == null)
        {
            transform.position = Camera.main.transform.position;
        }
        DontDestroyOnLoad(gameObject);
        // The stored setting is 1 while sound is off, as GamePlay shows it.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

    }
    public static SoundBase Instance = null;
    public AudioClip Btnclick, popup_Open, Butterfly_Flying, wrongMatch;


}
