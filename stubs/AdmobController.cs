// Stand-in for the AdMob ad controller: there is no ad network here, so no interstitial is ever loaded
// unless a test's own call sets it, and no rewarded video is ever ready. Compiled with the game's scripts
// (src/Game.csproj), as the plug-in's script is in a Unity project, since it opens the game's popup.
using UnityEngine;

public class AdmobController
{
    public static AdmobController instance = new AdmobController();
    public InterstitialAd interstitial = new InterstitialAd();

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            Debug.Log("Interstitial ad shown");
        }
    }

    /// <summary>There is no video to show, so the game's own fallback popup opens.</summary>
    public void ShowRewardBasedVideo()
    {
        GamePlay.Inst.IF_VIDEO_NOT_LOADED.SetActive(true);
    }
}

public class InterstitialAd
{
    /// <summary>False here; only a test sets it.</summary>
    public bool loaded;

    public bool IsLoaded()
    {
        return loaded;
    }
}
