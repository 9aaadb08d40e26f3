/*
 * Drives the HUD gift counter, a row of ten icon planes that show how many gifts are collected.
 * setGifts shows the first N icons and hides the rest. animateCollect plays a single
 * grow-and-shrink on the newest icon. startPulse and stopPulse run or end a looping pulse on all
 * icons. Coroutines are started by name so StopCoroutine can end the pulse, and isAnimating stops
 * a pulse from starting while a collect animation is still running.
 */
using System.Collections;
using UnityEngine;

public class GiftCounter : MonoBehaviour
{
	private const int NUM_COUNTER_GIFTS = 10;
	
	/// <summary>
	/// Must hold at least NUM_COUNTER_GIFTS planes; every loop indexes all ten.
	/// </summary>
	public GameObject[] aPlane_Gifts;
	private float giftSize = 80.0f;
	private bool isPulsing = false;
	private bool[] isAnimating;

	public GiftCounter ()
	{
	}
	
	void Start ()
	{
		actualGift = 0;
		isAnimating = new bool[NUM_COUNTER_GIFTS];
		for(int i = 0; i < NUM_COUNTER_GIFTS; i++)
		{
			isAnimating[i] = false;
		}
	}
	
	void Awake ()
	{
		for(int i = 0; i < NUM_COUNTER_GIFTS; i++)
		{
			// Awake hides every icon before any setGifts call.
			aPlane_Gifts[i].renderer.enabled = false;
		}
	}
	
	private int actualGift;
	public void setGifts(int no)
	{
		// The value is kept so anim knows which icon is newest; call this before animateCollect.
		actualGift = no;
		for(int i = 0; i < no; i++)
		{
			aPlane_Gifts[i].renderer.enabled = true;
		}
		
		for(int i = no; i < NUM_COUNTER_GIFTS; i++)
		{
			aPlane_Gifts[i].renderer.enabled = false;
		}
	}
	
	public void animateCollect()
	{
		// While pulsing, collect animations are skipped, so the two never scale the same icon at
		// once.
		if(!isPulsing)
		{
			StartCoroutine("anim");
		}
	}
	
	public void startPulse()
	{
		if(!isPulsing)
		{
			isPulsing = true;
			StartCoroutine("pulse");
		}
	}
	
	public void stopPulse()
	{
		if(!isPulsing)
			return;
		
		// Stopping mid-cycle leaves icons part-scaled, so the loop below snaps them back to the
		// base size.
		StopCoroutine("pulse");
		
		for(int i = 0; i < NUM_COUNTER_GIFTS; i++)
		{
			aPlane_Gifts[i].transform.localScale = new Vector3(1f * giftSize, 1f * giftSize, 1f);
		}
			
		isPulsing = false;
	}
	
	private IEnumerator pulse()
	{
		// Waits until every collect animation has finished before pulsing starts.
		while(true) //empty loop for checking for animating gifts
		{
			bool anyAnimating = false;
			for(int i = 0; i < NUM_COUNTER_GIFTS; i++)
			{
				if(isAnimating[i]) //check for all
				{
					anyAnimating = true;
					break;
				}
			}
			if(!anyAnimating)
				break; //leave while loop
			
			yield return new WaitForEndOfFrame(); //to be sure
		}
		
		while(true)
		{
			//reset all gift sizes
			for(int i = 0; i < NUM_COUNTER_GIFTS; i++)
			{
				aPlane_Gifts[i].transform.localScale = new Vector3(1f * giftSize, 1f * giftSize, 1f);
			}
			
			// Each step adds 0.01 × giftSize (0.8 units), so 80 grows past 96 in about twenty
			// steps.
			while(aPlane_Gifts[0].transform.localScale.x < 1.2f * giftSize)
			{
				for(int i = 0; i < NUM_COUNTER_GIFTS; i++)
				{
					aPlane_Gifts[i].transform.localScale = new Vector3(aPlane_Gifts[i].transform.localScale.x + 0.01f * giftSize, aPlane_Gifts[i].transform.localScale.y + 0.01f * giftSize, 1f);
				}
				yield return new WaitForSeconds(0.01f) ;
			}
			
			while(aPlane_Gifts[0].transform.localScale.x > 1.0f * giftSize)
			{
				for(int i = 0; i < NUM_COUNTER_GIFTS; i++)
				{
					aPlane_Gifts[i].transform.localScale = new Vector3(aPlane_Gifts[i].transform.localScale.x - 0.01f * giftSize, aPlane_Gifts[i].transform.localScale.y - 0.01f * giftSize, 1f);
				}
				yield return new WaitForSeconds(0.01f);
			}
		} 
	} 
	
	private IEnumerator anim()
	{
		// Animates the newest visible icon; actualGift 3 animates index 2. This needs actualGift
		// of at least 1.
		int act = actualGift - 1;
		
		if(isAnimating[act])
			yield break;
		isAnimating[act] = true;	
			
		aPlane_Gifts[act].transform.localScale = new Vector3(1f * giftSize, 1f * giftSize, 1f * giftSize);
	
		// Steps of 0.06 × 80 = 4.8 units: fourteen steps take 80 to 147.2, the first value past
		// 144, and fourteen more bring it back.
		while(aPlane_Gifts[act].transform.localScale.x < 1.8f * giftSize)
		{
			aPlane_Gifts[act].transform.localScale = new Vector3(aPlane_Gifts[act].transform.localScale.x + 0.06f * giftSize, aPlane_Gifts[act].transform.localScale.y + 0.06f * giftSize, 1f);
			yield return new WaitForSeconds(0.01f) ;
		}
		
		while(aPlane_Gifts[act].transform.localScale.x > 1.0f * giftSize)
		{
			aPlane_Gifts[act].transform.localScale = new Vector3(aPlane_Gifts[act].transform.localScale.x - 0.06f * giftSize, aPlane_Gifts[act].transform.localScale.y - 0.06f * giftSize, 1f);
			yield return new WaitForSeconds(0.01f);
		}
		// Snaps to the exact base size after the float stepping.
		aPlane_Gifts[act].transform.localScale = new Vector3(1f * giftSize, 1f * giftSize, 1f);
		
		isAnimating[act] = false;
		yield return 0;
	} 
}
