// Stand-in for EZ GUI's pointer/event types, delegates and control interfaces.
using UnityEngine;

/// <summary>
/// Carries only evt and hitInfo; EZ GUI's version has more fields.
/// </summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public RaycastHit hitInfo;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable obj);

public interface IUIObject
{
	GameObject gameObject { get; }
}

public interface IKeyFocusable
{
	string Content { get; }
}
