/*
 * Marks a ground object with a surface type that is chosen per instance.
 */
using UnityEngine;

public class GroundData : MonoBehaviour
{
	public enum	GroundTypes
	{
		snow,
		ice,
		wood
	}
	
	public GroundData ()
	{
	}
	
	public GroundTypes GroundType;
}
