/*
 * Shows the score as plain text, starting at 0.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	public SpriteText lbl_Score;

	// Use this for initialization
	void Start () {
		setScore(0);
	}

	public void setScore(int score) {
		lbl_Score.Text = score + "";
	}
}
