/*
 * A lazily created singleton that shows or hides UI roots by bit flag. Each flag maps to a scene
 * object looked up by name when the instance is built. Setting VisibilityMask moves every found
 * object either to its local origin or to x = -10000.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisibilityManager
{

	private static Vector3 BASEPOS = Vector3.zero;
	private static Vector3 HIDEPOS = new Vector3(-10000,0,0);

	private static VisibilityManager instance = null;
	Dictionary<int,GameObject> dNodes;
	public static VisibilityManager Instance
    {
        get
        {
            if (instance == null) instance = new VisibilityManager();
            return instance;
        }
    }

	/// <summary>
	/// Each flag must be a distinct power of two, because visibility is tested with a bitwise AND.
	/// </summary>
	public static int vINGAME_HUD = 2;//000000000010
	public static int vINGAME_MENU = 8;//000000001000

	int visibilityMask;
	public int VisibilityMask {
		get {
			return visibilityMask;
		}
		set {
			visibilityMask = value;
			// Setting the mask applies it at once. For example, 10 (2 | 8) shows both the HUD and
			// the menu, and 2 shows the HUD and hides the menu.
			setVisibilites();
		}
	}

	public VisibilityManager() {
		// The objects are looked up only once, here. An object missing at that moment stays null
		// and is skipped from then on.
		dNodes = new Dictionary<int,GameObject>(){
			{vINGAME_HUD,GameObject.Find("IngameScreen")},
			{vINGAME_MENU,GameObject.Find("IngameMenu")}
		};
	}

	public void setVisibilites() {
		foreach (int i in dNodes.Keys) {
			if (dNodes[i] != null) {
				moveObjects (dNodes[i], ((visibilityMask&i) != 0));
			}
		}
	}

	public void moveObjects(GameObject toSet, bool isVisible) {
		toSet.transform.localPosition = isVisible ? BASEPOS : HIDEPOS;
	}

	/// <summary>
	/// This clears the cached instance, so the next call to Instance builds a new one and looks the
	/// objects up again.
	/// </summary>
	public void removeInstance() {
		instance = null;
	}
}
