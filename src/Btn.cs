using UnityEngine;

/// <summary>
/// A 3D button: a click on its collider calls the handler given to Init. Used as a toggle, it shows
/// its on or off state and flips it on each click.
/// </summary>
public class Btn : MonoBehaviour
{
	public delegate void dOnClick();

	private dOnClick onClick;
	private bool isToggle;
	private bool toggleState;

	public void Init(dOnClick handler)
	{
		onClick = handler;
	}

	public void SetToggleState(bool on)
	{
		isToggle = true;
		toggleState = on;
		// Off is shown dimmed.
		renderer.material.color = on ? Color.white : Color.grey;
	}

	void OnMouseUpAsButton()
	{
		if (isToggle)
			SetToggleState(!toggleState);
		if (onClick != null)
			onClick();
	}
}
