/*
 * Handles clicks on one board tile, collecting two selections in GameController. A tile with no
 * sprite is ignored.
 */
using UnityEngine;

public class Tile_Controller : MonoBehaviour
{
    /// <summary>
    /// Every tile's Awake overwrites this, so it holds whichever tile woke last.
    /// </summary>
    public static Tile_Controller instance;
    public bool isAvailabeforPlayOnBoard = true;
    private void Awake()
    {
        instance = this;
    }
    void Update()
    {

    }

    public void Tile_Prefab_Click()
    {
        // First
        if (GameController.instance.First_Clicked_Object == null)
        {
            if (GetComponent<UnityEngine.UI.Image>().sprite != null) {
                SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);

                GameController.instance.First_Clicked_Object = gameObject;
                GameController.instance.HINT = false;
                GameController.instance.HINT1 = false;
                StartCoroutine(GameController.instance.FirstAnim());
            }
        }
        // Second
        else if (GameController.instance.Second_Clicked_Object == null)
        {
            if (GetComponent<UnityEngine.UI.Image>().sprite != null) {
                SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);

                GameController.instance.Second_Clicked_Object = gameObject;
            }
        }
        // Clicking the same tile twice gives equal names, so the selection is dropped without
        // running the match logic.
        if (GameController.instance.First_Clicked_Object != null && GameController.instance.Second_Clicked_Object != null
            && GameController.instance.First_Clicked_Object.name == GameController.instance.Second_Clicked_Object.name)
        {
            GameController.instance.SetOriginalPos();
            GameController.instance.First_Clicked_Object = null;
            GameController.instance.Second_Clicked_Object = null;
        }
        else
        {

            if (GameController.instance.First_Clicked_Object != null && GameController.instance.Second_Clicked_Object != null)
            {
                // StopAnim_OriginalPos runs whether or not the two sprite names match.
                if (GameController.instance.First_Clicked_Object.GetComponent<UnityEngine.UI.Image>().sprite.name == GameController.instance.Second_Clicked_Object.GetComponent<UnityEngine.UI.Image>().sprite.name)
                {
                    GameController.instance.StopAnim_OriginalPos();
                }
                else
                {
                    GameController.instance.StopAnim_OriginalPos();
                }
                GameController.instance.StopAnim_OriginalPos();
                // Runs after the animation is reset, and both slots are cleared only afterwards,
                // so the next click starts a new pair.
                GameController.instance.MainLogic();
                GameController.instance.First_Clicked_Object = null;
                GameController.instance.Second_Clicked_Object = null;
            }
        }
    }
}
