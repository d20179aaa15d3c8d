/*
 * Sizes this text, places it near the top centre of the screen and shows the stored high score.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScore : MonoBehaviour {


	void Start () {
		Text text = GetComponent<Text> ();
		text.fontSize = Screen.height / 30;
		text.transform.position = new Vector3 (Screen.width / 2,Screen.height - 2 * text.fontSize,0);
		text.text = "High Score " + PlayerPrefs.GetInt ("aaa").ToString();
	}

	void Update () {
	
	}
}
