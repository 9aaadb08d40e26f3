/*
 * Locks the screen to the two landscape orientations, publishes this object's camera in a static
 * field, and broadcasts OnLayoutChanged to this object and its children whenever the screen size
 * changes.
 */
using UnityEngine;

public class GuiManagerExtra : MonoBehaviour {
	public static Camera guiCam = null;
	
	// Use this for initialization
	public void Awake () {
		guiCam = gameObject.camera;
		
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	int lastScreenWidth;
	int lastScreenHeight;

	// Update is called once per frame
	void Update () {
		// The stored sizes start at 0, so the first Update normally broadcasts once.
		if(Screen.width != lastScreenWidth || Screen.height != lastScreenHeight){
			lastScreenWidth = Screen.width;
			lastScreenHeight = Screen.height;
				
			BroadcastMessage("OnLayoutChanged", SendMessageOptions.DontRequireReceiver);
		}
	}
}
