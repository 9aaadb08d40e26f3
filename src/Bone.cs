using UnityEngine;

/// <summary>
/// A harness bone; DeerControl snaps it onto its Target every frame.
/// </summary>
public class Bone : MonoBehaviour
{
	public Transform Target;
}
