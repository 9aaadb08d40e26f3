/*
 * Provides a tap button that ends the run: it clears Ingamelogic's running flag, score and next
 * scene, then loads level 2. Outside the editor it removes itself on the Low and WebPlayer
 * presets.
 */
using UnityEngine;

public class EscImitator : MonoBehaviour 
{
	public UIButton btn_Esc;
	
	void Start()
	{
		if (!GfxSettings.IsEditor)
		{
            if (GfxSettings.CurrentGfxSettings == eGfxPreset.Low || GfxSettings.CurrentGfxSettings == eGfxPreset.WebPlayer)
            {
				Destroy(this.gameObject);
				return;
			}
		}
		
		btn_Esc.SetInputDelegate(OnBtn_Esc_Input);
	}

	public void OnBtn_Esc_Input(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

        Ingamelogic.Instance.isRunning = false;
        Ingamelogic.Instance.score = 0;
        Ingamelogic.Instance.nextScene = 0;
        Application.LoadLevel(2);
	}
	
}
