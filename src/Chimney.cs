using UnityEngine;

/// <summary>
/// A chimney on the track; one at a time is lit. A throw while Santa's trigger is inside the lit
/// one delivers every carried gift into it.
/// </summary>
public class Chimney : MonoBehaviour
{
	/// <summary>
	/// True while Santa's trigger collider is inside the lit chimney.
	/// </summary>
	public static bool isInsideActived;

	/// <summary>
	/// Shown only while the chimney is lit.
	/// </summary>
	public GameObject lights;
	public int pointsPerGift = 100;

	private bool isActived;

	public void setActived(bool actived)
	{
		isActived = actived;
		lights.SetActiveRecursively(actived);
		if (!actived)
			isInsideActived = false;
	}

	void OnTriggerEnter(Collider c)
	{
		santaMoved(c, true);
	}

	void OnTriggerExit(Collider c)
	{
		santaMoved(c, false);
	}

	// With gifts carried, inside the lit chimney the deliver hint shows and the counter pulses;
	// leaving it points back to the spark.
	private void santaMoved(Collider c, bool inside)
	{
		if (!isActived || c != Ingamelogic.Instance.santaTriggerCollider)
			return;

		isInsideActived = inside;
		if (Ingamelogic.Instance.numCollectedGifts > 0)
		{
			Hint.showHint(inside ? HintType.deliverGift : HintType.followSpark);
			if (inside)
				getHud().giftCounter.startPulse();
			else
				getHud().giftCounter.stopPulse();
		}
	}

	void Update()
	{
		// keyPress stays set for a quarter second after a throw; the gifts are gone after the first
		// delivery, so one throw delivers once.
		if (isActived && isInsideActived && Ingamelogic.Instance.keyPress && Ingamelogic.Instance.numCollectedGifts > 0)
			deliver();
	}

	private IngameHud getHud()
	{
		return GameObject.Find("IngameScreen").GetComponent<IngameHud>();
	}

	private void deliver()
	{
		Ingamelogic game = Ingamelogic.Instance;
		IngameHud hud = getHud();
		int delivered = game.numCollectedGifts;

		GameObject gift = Gift.getLastPickedUp();
		while (gift != null)
		{
			GameObject next = Gift.getLastPickedUp();
			gift.GetComponent<Gift>().last = next == null;
			gift.GetComponent<Gift>().deliver(gameObject);
			gift = next;
		}

		game.numDeliveredGifts += delivered;
		game.score += delivered * pointsPerGift * game.scoreMultiplier;
		game.faith += delivered * game.faithToAdd;
		game.numCollectedGifts = 0;

		hud.giftCounter.setGifts(0);
		hud.giftCounter.stopPulse();
		hud.progress.setProgress(game.numDeliveredGifts);
		hud.progress.animate();
		hud.score.setScore((int)game.score);

		game.isFaithBarActived = true;
		hud.faithStuff.show();

		game.switchChimney();
		if (game.numDeliveredGifts >= Ingamelogic.GIFTS_TO_DELIVER)
			game.endGame();
	}
}
