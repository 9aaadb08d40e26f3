using UnityEngine;

/// <summary>
/// On-screen driving controls: accelerate and brake while their buttons are held (or the Up and
/// Down arrows), and a throw request that Ingamelogic takes and clears.
/// </summary>
public class Controls : MonoBehaviour
{
	public UIButton btn_Accelerate;
	public UIButton btn_Brake;
	public UIButton btn_Throw;

	public bool ThrowGift;

	private bool accelerateHeld;
	private bool brakeHeld;

	public bool Accelerating
	{
		get { return accelerateHeld || Input.GetKey(KeyCode.UpArrow); }
	}

	public bool Braking
	{
		get { return brakeHeld || Input.GetKey(KeyCode.DownArrow); }
	}

	void Start()
	{
		btn_Accelerate.SetInputDelegate(OnBtn_Accelerate_Input);
		btn_Brake.SetInputDelegate(OnBtn_Brake_Input);
		btn_Throw.SetInputDelegate(OnBtn_Throw_Input);
	}

	// Held from PRESS until the pointer lets go, on or off the button.
	private static bool isHeld(POINTER_INFO.INPUT_EVENT evt, bool wasHeld)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.PRESS)
			return true;
		if (evt == POINTER_INFO.INPUT_EVENT.RELEASE || evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || evt == POINTER_INFO.INPUT_EVENT.TAP)
			return false;
		return wasHeld;
	}

	public void OnBtn_Accelerate_Input(ref POINTER_INFO ptr)
	{
		accelerateHeld = isHeld(ptr.evt, accelerateHeld);
	}

	public void OnBtn_Brake_Input(ref POINTER_INFO ptr)
	{
		brakeHeld = isHeld(ptr.evt, brakeHeld);
	}

	public void OnBtn_Throw_Input(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			ThrowGift = true;
	}
}
