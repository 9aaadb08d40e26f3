/*
 * On the WebPlayer preset only, gives two buttons that toggle full screen and swap positions on
 * each tap. The window size is stored in statics the first time any instance starts, so leaving
 * full screen restores that size. Leaving uses the stored size, and entering uses the desktop
 * resolution.
 */
using UnityEngine;

public class Fullscreen : MonoBehaviour
{
	public UIButton button;
	public UIButton buttonFromFull;

    Resolution desktopRes;

    static int originalW;
    static int originalH;

	static bool initialized = false;
	void Start()
	{
		if (GfxSettings.CurrentGfxSettings != eGfxPreset.WebPlayer)
		{
			Destroy(this.gameObject);
			return;
		}
		
		button.gameObject.renderer.material.shader = Shader.Find("Sprite/Vertex Colored");
		button.animation.Play();

		if (!initialized)
		{
			originalW = Screen.width;
			originalH = Screen.height;
		}

		initialized = true;
		
		button.SetInputDelegate(onInput);
		buttonFromFull.SetInputDelegate(onInput);
	}
	
	public void onInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Vector3 tempPos = button.transform.localPosition;
			button.transform.localPosition = buttonFromFull.transform.localPosition;
			buttonFromFull.transform.localPosition = tempPos;
			
			if (Screen.fullScreen)
			{
				Screen.SetResolution(originalW, originalH, false);
			}
			else
			{
				desktopRes = Screen.currentResolution;
				Screen.SetResolution(desktopRes.width, desktopRes.height, true);
			}
		}
	}
}
