/*
 * Runs the home screen: seeds first-run defaults into PlayerPrefs, shows one interstitial once it
 * has loaded, and handles play and store buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeScene : MonoBehaviour
{
    public bool isAdsShown;
    // Use this for initialization
    void Start()
    {
        // Only the first launch writes these; Sound and Music at 0 mean both start on.
        if (!PlayerPrefs.HasKey("FirstTimeUser"))
        {
            PlayerPrefs.SetInt("FirstTimeUser", 1);
            PlayerPrefs.SetInt("Hint", 3);
            PlayerPrefs.SetInt("Reset", 3);
            PlayerPrefs.SetInt("Current_Level", 1);
            PlayerPrefs.SetInt("Sound", 0);
            PlayerPrefs.SetInt("Music", 0);
        }
    }
    void Update()
    {
        // Checked every frame until the ad loads; isAdsShown keeps it to one showing per scene
        // load.
        if (AdmobController.instance.interstitial.IsLoaded() && !isAdsShown)
        {
            AdmobController.instance.ShowInterstitial();
            isAdsShown = true;
        }
    }
    public void playBtn()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        SceneManager.LoadScene("main");
    }
    public void MoreBtn()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
