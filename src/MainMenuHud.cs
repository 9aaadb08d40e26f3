/*
 * Switches between the 3D main menu and the options, credits and high-score submenus. Submenus are
 * instantiated from prefabs under this object while the main menu is moved far below the view, and
 * each submenu's OnToMenu is pointed back at OnToMenu so its back action returns here. The static
 * actualMenu records the open menu, and MainMenu reads it before quitting on Escape.
 */
using	UnityEngine;

public	class	MainMenuHud	:	MonoBehaviour
{
	public Fullscreen fullscreen;
	public Mute mute;
	
	public Camera MainCamScript;
	
	public Camera GuiCamScript;

	public	GameObject	pOptions;
	public	GameObject	pCredits;
	public	GameObject	pHighScores;
	public  MainMenu    mainMenu;
    private GameObject  currentMenu;
	
	public static eMenus actualMenu = eMenus.mainMenu;
	
	public	void	Awake()
	{
	    mainMenu.OnToMenu = OnToMenu;
		actualMenu = eMenus.mainMenu;
	}
	
	
	void OnToMenu(eMenus goTo) {
		switch(goTo) {
			
			case eMenus.mainMenu :
			    // Returning removes the submenu, restores the GUI camera and the main menu, and
			    // switches back to General music only when leaving credits.
			    Destroy(currentMenu);
				GuiCamScript.enabled = true;
				mainMenu.transform.localPosition = Vector3.zero;
				mainMenu.Restart();
			    mainMenu.OnToMenu = OnToMenu;
				if (actualMenu == eMenus.credits && SoundManager.Instance.CurrentMode != MusicModes.General)
				{
					SoundManager.Instance.SetMusicMode(MusicModes.General);
				}
				actualMenu = eMenus.mainMenu;
				break;
			case eMenus.options: 
				
				// Moving the main menu to y -10000 hides it without destroying it, so Restart can
				// reuse it later.
				mainMenu.transform.localPosition = new Vector3(0,-10000,0);
				
				currentMenu = Instantiate(pOptions) as GameObject;
		       	currentMenu.transform.parent = gameObject.transform;
		        currentMenu.transform.localPosition = new Vector3(0,0,20);
				currentMenu.GetComponent<Options>().OnToMenu = OnToMenu;
				
				actualMenu = eMenus.options;
				break;
			case eMenus.credits:
				GuiCamScript.enabled = false;
				mainMenu.transform.localPosition = new Vector3(0,-10000,0);
				
				currentMenu = Instantiate(pCredits) as GameObject;
		       	currentMenu.transform.parent = gameObject.transform;
		        currentMenu.transform.localPosition = new Vector3(0,0,20);
				currentMenu.GetComponentInChildren<Credits>().OnToMenu = OnToMenu;
				
				actualMenu = eMenus.credits;
				break;
			case eMenus.hs:
			    mainMenu.transform.localPosition = new Vector3(0,-10000,0);
				
				currentMenu = Instantiate(pHighScores) as GameObject;
		       	currentMenu.transform.parent = gameObject.transform;
		        currentMenu.transform.localPosition = new Vector3(0,0,20);
				currentMenu.transform.localScale = new Vector3(1.466f,1.466f,1);
				currentMenu.GetComponent<HighScores>().OnToMenu = OnToMenu;
			
				actualMenu = eMenus.hs;
				break;
		}
		
	}


	public void OnLayoutChanged() {
		positionThis();
	}
	
	void positionThis() {
	
		if(fullscreen != null) {
	
			float xLim = 0;
			float yLim = 0;
			
			if(GuiManagerExtra.guiCam != null) {
				// Half-width follows the aspect ratio: orthographic size 160 on a 1024x768 screen
				// gives xLim about 213, placing fullscreen near x 163 and mute near x -108.
				// Without a GUI camera both limits stay 0.
				yLim = GuiManagerExtra.guiCam.orthographicSize;
				xLim = GuiManagerExtra.guiCam.orthographicSize * ((float)Screen.width / Screen.height);
			}
		
			
			fullscreen.transform.localPosition = new Vector3(xLim - 50, -35, fullscreen.transform.localPosition.z);
			mute.transform.localPosition = new Vector3(-xLim + 105, -35, mute.transform.localPosition.z);
		
		
		}
		
	}
}
