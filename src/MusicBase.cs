using UnityEngine;

public class MusicBase : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is kept, and later copies destroy themselves. The object is placed
    /// at the main camera and stays a root object, as DontDestroyOnLoad keeps root objects only.
    /// </summary>
    void Awake()
    {
        if (transform.parent == null)
        {
            transform.position = Camera.main.transform.position;
        }
        DontDestroyOnLoad(gameObject);
        // The stored setting is 1 while music is off, as GamePlay shows it.
        if (PlayerPrefs.GetInt("Music") == 1)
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
    public static MusicBase Instance = null;
    public AudioClip Bgmusic;

}
