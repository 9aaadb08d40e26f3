/*
 * Hands out seven pooled gift objects, the first seven children of "NoPhysGifts", in round-robin
 * order. init must run before getGift.
 */
using UnityEngine;

public class GiftProvider
{
	private static GameObject[]	gifts = null;
	private static int		index;
	
	public GiftProvider ()
	{
	}
	
	public static void init()
	{
		if(gifts == null)
			gifts = new GameObject[7];
		
		GameObject parent = GameObject.Find ("NoPhysGifts");
		
		for(int i = 0; i < 7; i++)
		{
			gifts[i] = parent.transform.GetChild(i).gameObject;
		}
	}
	
	public static GameObject getGift()
	{
		// Wraps the index, so after seven calls the eighth returns the first gift again.
		index %= 7;
		
		gifts[index].SetActiveRecursively (true);
		
		return gifts[index++];
	}
}
