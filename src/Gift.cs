/*
 * Controls one collectible gift. When Santa's trigger collider enters it, the gift counts toward
 * the maximum, updates the HUD counter and hints, and flies along a Bezier path to the next free
 * slot in the sledge. Picked-up gifts go on a shared static stack so the most recent can be taken
 * back. staticInit must run before any pickup, because it builds the stack, the sledge slots and
 * the HUD references. Each gift subscribes to its Trigger in Start.
 */
using System;
using UnityEngine;

public class Gift : MonoBehaviour
{
	public GameObject particleObject;
	private Trigger trigger;
	[HideInInspector]
	public bool last;
	/// <summary>
	/// Index of the top of the pickedUpGifts stack; -1 means the stack is empty.
	/// </summary>
	private static int actGift;
	private Bezier bez;

	private static GameObject[] pickedUpGifts = null;
	
	public Gift ()
	{
	}
	
	/// <summary>
	/// Turns on the particle emitter and starts a Bezier move to toPos. Sound plays only on the
	/// gift marked last.
	/// </summary>
	public void deliver (GameObject toPos)
	{
		particleObject.active = true;
		particleObject.GetComponent<ParticleEmitter> ().emit = true;
			
		bez = gameObject.GetComponent<Bezier> ();
		bez.playSound = last;
		bez.init (toPos.transform, 10f, false);
	
	}
	
	private static GiftCounter giftCounter;
	private static IngameHud ingameHud;
	private static bool isStaticInitialized;
	private static GameObject[] giftPlacesInSledge;
	private static GPS gps;
	private void onEnter (Trigger t, Collider c)
	{
		// Only Santa's collider counts, and only while fewer than maxGiftsNumber gifts are held.
		if(c == Ingamelogic.Instance.santaTriggerCollider && Ingamelogic.Instance.numCollectedGifts < Ingamelogic.Instance.maxGiftsNumber)
		{
			if(Ingamelogic.Instance.numCollectedGifts == 0)
			{
				gps.reset();
			}
			
			if(Chimney.isInsideActived)
			{
				Hint.showHint(HintType.deliverGift);
				ingameHud.giftCounter.startPulse();
			} else
			{
				Hint.showHint(HintType.followSpark);
				ingameHud.giftCounter.stopPulse();
			}

			// Removing the collider stops this gift from firing onEnter a second time.
			gameObject.collider.enabled = false;
			Destroy(gameObject.collider);
			Ingamelogic.Instance.numCollectedGifts++;
			if(Ingamelogic.Instance.numCollectedGifts == Ingamelogic.Instance.maxGiftsNumber)
			{
				if(!SoundManager.Instance.IngameSource.isPlaying)
				{
					SoundManager.Instance.PlayIngameSound(EffectSounds.hohoho, null);
				}
			}
			giftCounter.setGifts(Ingamelogic.Instance.numCollectedGifts);
			ingameHud.giftCounter.animateCollect();
			Ingamelogic.Instance.gifts.Remove(gameObject);
			
			//unparent from world parent
			gameObject.transform.parent = Ingamelogic.Instance.santa.transform;
			bez = gameObject.AddComponent<Bezier>();
			// Slot index is the new count minus one, so the first gift goes to "gib_0".
			bez.init(giftPlacesInSledge[Ingamelogic.Instance.numCollectedGifts - 1].transform, 0.7f, true);
			
			//add gift to list of collected gifts for undo function
			actGift++;
			pickedUpGifts[actGift] = gameObject;
			
			// The int overload excludes the upper bound, so soundNo is 0, 1 or 2.
			int soundNo = UnityEngine.Random.Range(0, 3);
			switch(soundNo)
			{
				case 0:
					SoundManager.Instance.PlayIngameSound(EffectSounds.gift1, gameObject);
					break;
				case 1:
					SoundManager.Instance.PlayIngameSound(EffectSounds.gift2, gameObject);
					break;
				case 2:
					SoundManager.Instance.PlayIngameSound(EffectSounds.gift3, gameObject);
					break;
			}
		}
	}
	
	/// <summary>
	/// Pops the stack. For example, with actGift 1 it becomes 0 and returns pickedUpGifts[1]. It
	/// returns null when the stack is empty.
	/// </summary>
	public static GameObject getLastPickedUp()
	{
		if(actGift < 0)
			return null;
		
		actGift--;
		return pickedUpGifts[actGift + 1];
	}
	
	public static void staticInit()
	{
		pickedUpGifts = new GameObject[10];
		actGift = -1;
		
		int max = Ingamelogic.Instance.maxGiftsNumber;
		giftPlacesInSledge = new GameObject[max];
		
		for(int i = 0; i < max; i++)
		{
			// Slots are found by name, "gib_0" to "gib_" followed by max minus one.
			giftPlacesInSledge[i] = GameObject.Find("gib_" + i);
		}
		
		giftCounter = GameObject.Find("GiftCounter").GetComponent<GiftCounter>();
		ingameHud = GameObject.Find("IngameScreen").GetComponent<IngameHud>();
	}

	void Start ()
	{
		GameObject gp = GameObject.Find("Magic_Arrow");
		if(gp != null)
			gps = gp.GetComponent<GPS>();
		
		trigger = gameObject.GetComponent<Trigger> ();
		trigger.Enter += new Trigger.TriggerEvent (onEnter);
	}
	
	void Awake ()
	{
		particleObject.active = false;
	}
}
