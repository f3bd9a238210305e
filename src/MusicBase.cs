using UnityEngine;

public class MusicBase : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is kept, and later copies destroy themselves. The object is parented
    /// under the main camera when it has no parent.
    /// </summary>
    void Awake()
    {
        if (transform.parent == null)
        {
            transform.parent = Camera.main.transform;
            transform.localPosition = Vector3.zero;
        }
        DontDestroyOnLoad(gameObject);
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
