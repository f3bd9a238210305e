/*
 * Counts the level's time down and shows the remaining fraction on a slider; when time runs out it
 * shows the game over panel, score and an ad once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
	public static Timer Inst;
	
	internal float timeLeft;
	internal float totalTime;
	public Slider slider;
	bool Once;
	// Use this for initialization
	void Awake()
	{
		Inst = this;
	}
	void Start ()
	{
		Once = true;
	}
	// Update is called once per frame
	void Update ()
	{
		timeLeft -= Time.deltaTime;
		// With 90 of 180 seconds left, the slider shows 0.5.
		slider.value = timeLeft / totalTime;
		// Once stops the game over steps from repeating on later frames.
		if(timeLeft < 0 && Once) {
			Debug.Log("GameOver");
			GamePlay.Inst.Set_Text_Cmplt(GameController.instance.Score);
            GameController.instance.GameOver.SetActive(true);
            AdmobController.instance.ShowInterstitial ();
			Once = false;
		}

	}
}
