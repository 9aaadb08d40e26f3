/*
 * Stores a top-ten high score table in PlayerPrefs under the keys "i_name" and "i_point". On the
 * first run it fills the table with defaults from 1000 down to 100. It keeps an in-memory list in
 * step with those keys, sorted from highest to lowest.
 */
using System.Collections.Generic;
using UnityEngine;

public class HiScore 
{
	public List<HighScores.HighScoreData> hiScoresList;
	
	public HiScore ()
	{
		fillList();
	}
	
	private void fillList()
	{

		// "FirstPlay" only marks that the defaults were written; its value is never read.
		if(!PlayerPrefs.HasKey("FirstPlay"))
		{
			PlayerPrefs.SetInt("FirstPlay", 0);
			PlayerPrefs.SetString("0_name", "SANTA");
			PlayerPrefs.SetString("1_name", "SANTA");
			PlayerPrefs.SetString("2_name", "SANTA");
			PlayerPrefs.SetString("3_name", "SANTA");
			PlayerPrefs.SetString("4_name", "SANTA");
			PlayerPrefs.SetString("5_name", "SANTA");
			PlayerPrefs.SetString("6_name", "SANTA");
			PlayerPrefs.SetString("7_name", "SANTA");
			PlayerPrefs.SetString("8_name", "SANTA");
			PlayerPrefs.SetString("9_name", "SANTA");
			PlayerPrefs.SetInt("0_point", 1000);
			PlayerPrefs.SetInt("1_point", 900);
			PlayerPrefs.SetInt("2_point", 800);
			PlayerPrefs.SetInt("3_point", 700);
			PlayerPrefs.SetInt("4_point", 600);
			PlayerPrefs.SetInt("5_point", 500);
			PlayerPrefs.SetInt("6_point", 400);
			PlayerPrefs.SetInt("7_point", 300);
			PlayerPrefs.SetInt("8_point", 200);
			PlayerPrefs.SetInt("9_point", 100);
			PlayerPrefs.Save();
		}
		
		hiScoresList = new List<HighScores.HighScoreData>(10);
		for(int i = 0; i < 10; i++)
		{
			string name = PlayerPrefs.GetString(i + "_name");
			int score = PlayerPrefs.GetInt(i + "_point");
			hiScoresList.Add(new HighScores.HighScoreData(name, score));
		}
	}
	
	/// <summary>
	/// A score must be strictly greater than the tenth entry; a tie does not qualify.
	/// </summary>
	public bool isQualified(int score)
	{
		if(hiScoresList[9].Score < score)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Expects a score that beats at least the last entry, as isQualified checks.
	/// </summary>
	public void addToList(string name, int score)
	{
		int it = 0;
		for(; it < 10; it++)
		{
			// Finds the first entry with a lower score, so a new score goes below any equal
			// scores. Adding 650 to the defaults gives it = 4.
			if(hiScoresList[it].Score < score)
			{
				break;
			}
		}
		
		// Moves entries it..8 down one place and writes each to its new keys; the old tenth entry
		// is dropped.
		for(int i = 9; i > it; i--)
		{
			hiScoresList[i] = hiScoresList[i-1];
			PlayerPrefs.SetString(i + "_name", hiScoresList[i].Name);
			PlayerPrefs.SetInt(i + "_point", hiScoresList[i].Score);
		}
		PlayerPrefs.SetString(it + "_name", name);
		PlayerPrefs.SetInt(it + "_point", score);
		PlayerPrefs.Save ();
		hiScoresList[it] = new HighScores.HighScoreData(name, score);
	}
}
