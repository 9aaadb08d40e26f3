/*
 * Start dims the sprite to 30% alpha grey and shows state 1. The two methods switch states 0 and 1
 * and replay the animation.
 */
using UnityEngine;

public class GiftHouse : MonoBehaviour
{
	public PackedSprite pS_GiftHouse;

	public GiftHouse ()
	{
	}
	
	void Start ()
	{
		pS_GiftHouse.gameObject.renderer.material.color = new Color (0.5f, 0.5f, 0.5f, 0.3f);
		changeToGift ();
	} 
	
	public void changeToHouse ()
	{ 
		pS_GiftHouse.SetState (0);
		pS_GiftHouse.animation.Play ();
	}
	
	public void changeToGift ()
	{
		pS_GiftHouse.SetState (1);
		pS_GiftHouse.animation.Play ();
	}
}
