using UnityEngine;

/// <summary>
/// Runs the track: Init starts a run, then the game rules are updated every frame. At the end of a
/// run the HUD shows the score and Return opens the high scores.
/// </summary>
public class Base : MonoBehaviour
{
	public Controls MobileControl;

	private bool isStarted;
	private bool isEnded;

	public void Init()
	{
		isEnded = false;
		Ingamelogic.Instance.resetGame();
		isStarted = true;
	}

	void Update()
	{
		if (!isStarted)
			return;

		Ingamelogic.Instance.update();

		if (isEnded && Input.GetKeyDown(KeyCode.Return))
		{
			isEnded = false;
			Application.LoadLevel("HighScores");
		}
	}

	public void endGame()
	{
		IngameHud hud = GameObject.Find("IngameScreen").GetComponent<IngameHud>();
		hud.endgame.SetScore();
		hud.SetToEndGameMode();
		isEnded = true;
	}
}
