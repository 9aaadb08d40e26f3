/*
 * Handles the help screen's back button: a tap plays a click and loads the main menu scene, and
 * hovering plays a click sound.
 */
using UnityEngine;

public class Help : MonoBehaviour {
	
	public SpriteText lbl_Help;
	public UIButton btn_Back;
	private bool canPlay = true;
	
	// Use this for initialization
	void Start () {
		btn_Back.SetInputDelegate(OnBtn_Back_Input);
	}
	
	public void OnBtn_Back_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
				SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
				Application.LoadLevel("main_menu");
				break;
			case POINTER_INFO.INPUT_EVENT.MOVE:
				// canPlay allows one hover click until MOVE_OFF re-arms it.
				if(canPlay)
				{
					SoundManager.Instance.PlayGUI(GUISounds.click01);
					canPlay = false;
				}
				break;
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
				canPlay = true;
				break;
		}
	}
}
