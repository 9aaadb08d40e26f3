/*
 * Displays one high-score entry, its name and score, in two text labels.
 */
using UnityEngine;

public class ScoreLine : MonoBehaviour {

	public SpriteText lbl_Name;
	public SpriteText lbl_Score;
	
	public void setData(string name, int score)
	{
		lbl_Name.Text = name;
		lbl_Score.Text = score.ToString();	
	}
}
