/*
 * Passes this collider's trigger enter, exit and stay callbacks on to C# events, with the Trigger
 * itself as the sender. An event with no subscribers is simply skipped.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {
	void OnTriggerEnter(Collider c) {
		if(Enter != null) Enter(this,c);
	}
	
	void OnTriggerExit(Collider c) {
		if(Exit != null) Exit(this,c);
	}
	
	void OnTriggerStay(Collider c) {
		if(Stay != null) Stay(this,c);
	}
	
	public delegate void TriggerEvent(Trigger sender,Collider c);
	public event TriggerEvent Enter,Exit,Stay;
}
