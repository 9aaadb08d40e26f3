/*
 * Drives the 3D main menu. Awake strips or swaps scene content by graphics preset, and Start binds
 * each 3D button to its handler, hides the fade sprite and shows native ads. Each navigating
 * button's RELEASE shows the fade, plays a click, stores a scene loader as the MainCam component's
 * OnAnimFinished and then crossfades a camera move, so the scene change is left to MainCam. The
 * canPlay flag is shared by Update's raycast and by every handler's TAP and RELEASE_OFF cases, so
 * a hover click plays once until the pointer leaves. Link buttons open pages through OpenURL, and
 * the static helpers call into the Android activity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour
{	
    /// <summary>
    /// Menu buttons bound in Start; Update also compares raycast hits against the transforms of
    /// these four to pick a click sound.
    /// </summary>
    public Btn btn3D_HighScroes;
	public Btn btn3D_Options;
	public Btn btn3D_Credits;
	public Btn btn3D_Start;
	
	//Touch
	RaycastHit hit;
	/// <summary>
	/// ray and hit are reused by each Update raycast instead of being declared per frame.
	/// </summary>
	Ray ray;
    WaitForSeconds waitTime = new WaitForSeconds(0.08f);
	
	/// <summary>
	/// Awake appends one platform directory to this base, so it ends in one of the five directory
	/// names below.
	/// </summary>
	private string adBaseURL = "http://promo.example/crosspromo/";
	private	string pcDir = "pc/";
	private	string iOSMobileDir = "ios_mobile/";
	private string iOSTabletDir = "ios_tablet/";
	private string androidMobileDir = "android_mobile/";
	private string androidTabletDir = "android_tablet/";
	private string platformDir = string.Empty;
	
	private string ad1URL = "link_redir1.php";
	private string ad2URL = "link_redir2.php";
	private string ad3URL = "link_redir3.php";
	
	private string ad1PicURL = "tex1.jpg";
	private string ad2PicURL = "tex2.jpg";
	private string ad3PicURL = "tex3.jpg";
	
	public Renderer AdRenderer1;
	public Renderer AdRenderer2;
	public Renderer AdRenderer3;
	
	private string donateURL = "http://publisher.example";
	
	public Camera mainCam;
	/// <summary>
	/// Camera local position captured in Start; Restart puts the camera back here before replaying
	/// its idle animation.
	/// </summary>
	private Vector3 OriginalCamPos;
	
	public GameObject helper;
	/// <summary>
	/// Fade sprite: hidden with a clear colour in Start and Restart, switched on by each navigating
	/// RELEASE handler.
	/// </summary>
	public PackedSprite pS_Fade;
	
	public delegate void dOnToMenu(eMenus goTo);
	/// <summary>
	/// Set by MainMenuHud in its Awake and again on each return to the main menu.
	/// </summary>
	public dOnToMenu OnToMenu;
	
	public UIManager UIManager;
	
	public Btn btn3D_Ad1;
	public Btn btn3D_Ad2;
	public Btn btn3D_Ad3;
	public Btn btn3D_donate;
	public GameObject plane1;
	public GameObject plane2;
	public ParticleRenderer snow;
	/// <summary>
	/// Starts false, so no hover click plays until a raycast miss or a RELEASE_OFF arms it; a hover
	/// click then plays and clears it, giving one sound per entry onto a button.
	/// </summary>
	private bool canPlay = false;
	
	private static bool IsMobile;
	
	public GameObject FPS;
	
	void Awake()
	{
		
		// Picks the ad directory by preset and screen size: Ipad1 or Ipad2 take the iOS mobile or
		// tablet folder, Android the Android one, anything else the PC folder; for example Android
		// with a Mobile screen yields the base plus android_mobile/.
		if (GfxSettings.CurrentGfxSettings == eGfxPreset.Ipad1 || GfxSettings.CurrentGfxSettings == eGfxPreset.Ipad2) {
			adBaseURL += (GfxSettings.ScreenSize == eSize.Mobile) ? iOSMobileDir : iOSTabletDir;
		}else if (GfxSettings.CurrentGfxSettings == eGfxPreset.Android) {
			adBaseURL += (GfxSettings.ScreenSize == eSize.Mobile) ? androidMobileDir : androidTabletDir;
		}else {
			adBaseURL += pcDir;
		}
		
		if(Debug.isDebugBuild)
			Instantiate(FPS);
		// Without bumped materials the three secondary buttons fall back to a reflective diffuse
		// shader; the Start button keeps its material.
		if (GfxSettings.BumpedMaterilas == false) {
			Shader s = Shader.Find("Reflective/Diffuse");
            btn3D_HighScroes.gameObject.GetComponent<Renderer>().material.shader = s;
	        btn3D_Options.gameObject.GetComponent<Renderer>().material.shader = s;
	        btn3D_Credits.gameObject.GetComponent<Renderer>().material.shader = s;
		}
		
		// On the Ipad1 and Android presets the two planes and the snow's WorldParticleCollider
		// component are removed; the snow object itself stays.
		if (GfxSettings.CurrentGfxSettings == eGfxPreset.Ipad1 || GfxSettings.CurrentGfxSettings == eGfxPreset.Android) {
			Destroy(plane1);
			Destroy(plane2);
			Destroy(snow.gameObject.GetComponent("WorldParticleCollider"));
		}
		
		// The web player build drops these scene objects, looked up by name.
		if (GfxSettings.CurrentGfxSettings == eGfxPreset.WebPlayer) {
			Destroy(GameObject.Find("Gifts"));
			Destroy(GameObject.Find("paper"));
			Destroy(GameObject.Find("particle donate"));
		}
		
	}
	
	
	
	// Use this for initialization
	void Start () 
	{
	  //Inicio los botones 3D
	   btn3D_HighScroes.Init(OnBtn3D_HighScroes_Input);
	   // Each Btn gets its handler here; the method group resolves to whichever overload matches
	   // the delegate type Init expects.
	   btn3D_Options.Init(OnBtn3D_Options_Input);
	   btn3D_Credits.Init(OnBtn3D_Credits_Input);
	   btn3D_Start.Init(OnBtn3D_Start_Input);
	   btn3D_Ad1.Init(OnBtn3D_Ad_1Input);
	   btn3D_Ad2.Init(OnBtn3D_Ad_2Input);
	   btn3D_Ad3.Init(OnBtn3D_Ad_3Input);
	   btn3D_donate.Init(OnBtn3D_donate_Input);
	   
	   //ponemos el fade desactivado
	   pS_Fade.gameObject.active = false;
	   // The fade starts inactive and transparent; the navigating handlers only switch it active.
	   pS_Fade.gameObject.renderer.material.color = Color.clear;
		
	   // Avoids calling SetMusicMode when General is already the current mode.
	   if (SoundManager.Instance.CurrentMode != MusicModes.General)
	   {
	      SoundManager.Instance.SetMusicMode(MusicModes.General);
	   }
	   // Graphics settings are applied to the camera found by the name Main Camera, not
	   // necessarily mainCam; OriginalCamPos is read after this call.
	   GfxSettings.InitSettings(GameObject.Find("Main Camera").GetComponent<Camera>());
		OriginalCamPos = mainCam.transform.localPosition;
		// Asks the Android activity to show ads; this call runs on every preset.
		ShowAds();
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		// Touch handling and the Escape check both run only outside the web player.
		if(GfxSettings.CurrentGfxSettings != eGfxPreset.WebPlayer){
		// Fires on a button-up frame with exactly one touch; multi-touch is ignored.
		if(Input.GetMouseButtonUp(0) && Input.touchCount == 1){
			
			ray= mainCam.ScreenPointToRay(Input.touches[0].position);
			// A hit on one of the four menu buttons plays that button's click once and clears
			// canPlay; a hit on anything else changes nothing, and a miss re-arms canPlay for the
			// next hit.
			if( Physics.Raycast(ray, out hit)){
	    		
				if(canPlay && hit.transform == btn3D_Start.transform){
					SoundManager.Instance.PlayGUI(GUISounds.click015);
					canPlay = false;
				}else if(canPlay && hit.transform == btn3D_HighScroes.transform){
					SoundManager.Instance.PlayGUI(GUISounds.click011);
					canPlay = false;
				}else if(canPlay && hit.transform == btn3D_Credits.transform){
					SoundManager.Instance.PlayGUI(GUISounds.click012);
					canPlay = false;
				}else if(canPlay && hit.transform == btn3D_Options.transform){
					SoundManager.Instance.PlayGUI(GUISounds.click013);
					canPlay = false;
				}
				
			}else{
				canPlay = true;
			}
		}
		// Escape quits only from the top-level menu, read from MainMenuHud's static state, so
		// inside a submenu it does nothing here.
		if(Input.GetKeyDown(KeyCode.Escape) && MainMenuHud.actualMenu == eMenus.mainMenu){
			Application.Quit();
		}
	}
	}
	
	void OnInputEvent(POINTER_INFO ptr) {
     
	   // Outside the web player, events during multi-touch are dropped.
	   if(GfxSettings.CurrentGfxSettings != eGfxPreset.WebPlayer)
		if(Input.touchCount > 1)
			{ return; }
			
       if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
          Debug.Log("fxfgrzest");
		   // Only a tap on the Start button produces a sound here.
		   if (ptr.hitInfo.transform == btn3D_Start.transform) {
		      SoundManager.Instance.PlayGUI(GUISounds.click015);
		   }
			
      }
    }
	
	/// <summary>
	/// Called by MainMenuHud when returning to the main menu: hides the fade again and resets the
	/// camera to the Start position and idle animation, undoing a RELEASE handler's camera move.
	/// </summary>
	public void Restart()
	{
	   //variables de fade
	   pS_Fade.gameObject.active = false;
	   pS_Fade.gameObject.renderer.material.color = Color.clear;
		
		mainCam.transform.localPosition = OriginalCamPos;
		mainCam.animation.Play("cam_idle");
	}
	
	void toCredits()
	{
		Application.LoadLevel("Credits");
	}
	
	void toHelp()
	{
		Application.LoadLevel("Help");
	}
	
	void toOptions()
	{
		Application.LoadLevel("Options");
	}
	
	void toHighScores()
	{
		Application.LoadLevel("HighScores");
	}
	
	void toStart()
	{
		Application.LoadLevel("Loading");
	}
	
	/////////////////////
	// HS
	/////////////////////
	public void OnBtn3D_HighScroes_Input(ref POINTER_INFO ptr) 
	{
	    // RELEASE navigates: the fade is shown and toHighScores is stored as MainCam's callback
	    // before the cam_move_1 crossfade, so the scene is not loaded here. TAP plays the hover
	    // click if armed; RELEASE_OFF re-arms it.
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       
			   pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toHighScores;
			   mainCam.animation.CrossFade("cam_move_1");
		      break;
			 
			case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				  SoundManager.Instance.PlayGUI(GUISounds.click011);
				   canPlay = false;
			   }
		      break;
			
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				canPlay = true;
		       break;

        }
	}
	/// <summary>
	/// Same navigation as the RELEASE case above, without a pointer event.
	/// </summary>
	public void OnBtn3D_HighScroes_Input() 
	{
	       
			   pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toHighScores;
			   mainCam.animation.CrossFade("cam_move_1");
		     
	}
	
	/////////////////////
	// Btn_D_Options
	/////////////////////
	public void OnBtn3D_Options_Input(ref POINTER_INFO ptr) 
	{
	    // Same pattern as the high-scores handler, leading to toOptions after cam_move_3, with
	    // click013 on hover.
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toOptions;
			   mainCam.animation.CrossFade("cam_move_3");
		      break;
			 
			 case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click013);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
				
        }
	}
	
	/////////////////////
	// Btn_D_Options
	/////////////////////
	public void OnBtn3D_Options_Input() 
	{
	       
			   pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toOptions;
			   mainCam.animation.CrossFade("cam_move_3");
		     
	}
	/////////////////////
	// Btn_D_Ad_1
	/////////////////////
	public void OnBtn3D_Ad_1Input(ref POINTER_INFO ptr) 
	{
	    // RELEASE opens the link through OpenURL with no camera move; the three ad buttons and the
	    // donate button share click014 as their hover sound.
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL("http://publisher.example/#游戏作品");
		      break;
			 
			 case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click014);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
				
        }
	}
	
	/////////////////////
	// Btn_D_Ad_1
	/////////////////////
	public void OnBtn3D_Ad_1Input() 
	{
	        // Pointerless form of the RELEASE case above.
	        SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL("http://publisher.example/#游戏作品");
		     
	}
	
	/////////////////////
	// Btn_D_Ad_2
	/////////////////////
	public void OnBtn3D_Ad_2Input(ref POINTER_INFO ptr) 
	{
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL("http://publisher.example/#游戏作品");
		      break;
			 
			 case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click014);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
				
        }
	}
	
	/////////////////////
	// Btn_D_Ad_2
	/////////////////////
	public void OnBtn3D_Ad_2Input() 
	{
	        SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL("http://publisher.example/#游戏作品");
		     
	}
	
	/////////////////////
	// Btn_D_Ad_3
	/////////////////////
	public void OnBtn3D_Ad_3Input(ref POINTER_INFO ptr) 
	{
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL("http://publisher.example/#游戏作品");
		      break;
			 
			 case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click014);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
				
        }
	}
	
	/////////////////////
	// Btn_D_Ad_3
	/////////////////////
	public void OnBtn3D_Ad_3Input() 
	{
	        SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL("http://mm.10086.cn/android/info/YOUR_APP_ID");
		     
	}
	
	
	/////////////////////
	// Btn_D_donate
	/////////////////////
	public void OnBtn3D_donate_Input(ref POINTER_INFO ptr) 
	{
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL(donateURL);
		      break;
			 
			 case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click014);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
				
        }
	}
	
	/////////////////////
	// Btn_D_donate
	/////////////////////
	public void OnBtn3D_donate_Input() 
	{
	        SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   OpenURL(donateURL);
		     
	}
	
		/////////////////////
	// Btn_D_Credits
	/////////////////////
	public void OnBtn3D_Credits_Input(ref POINTER_INFO ptr) 
	{
	    // Same pattern as the other navigating handlers, with toCredits after cam_move_2.
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toCredits;
			   mainCam.animation.CrossFade("cam_move_2");
		      break;
			 
			 case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click012);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
        }
	}
	
	/////////////////////
	// Btn_D_Credits
	/////////////////////
	public void OnBtn3D_Credits_Input() 
	{
	       
			   pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toCredits;
			   mainCam.animation.CrossFade("cam_move_2");
		     
	}
	
	/////////////////////
	// Btn_D_Start
	/////////////////////
	public void OnBtn3D_Start_Input(ref POINTER_INFO ptr) 
	{
	    // Start leads to the Loading scene through toStart after cam_move_start.
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toStart;
			   mainCam.animation.CrossFade("cam_move_start");
		      break;
			 
			  case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click015);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
        }
	}
	
	/////////////////////
	// Btn_D_Start
	/////////////////////
	public void OnBtn3D_Start_Input() 
	{
	       pS_Fade.gameObject.active = true;
			   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   mainCam.GetComponent<MainCam>().OnAnimFinished = toStart;
			   mainCam.animation.CrossFade("cam_move_start");
		     
	}
	
	static string ActivityName = "com.zalderex.santaride.MainActivity"; 
	static string ActivityNameMobile = "com.zalderex.santaridemobile.SantaRideActivity"; 
	
	/// <summary>
	/// Looks up the activity class, gets its instance through the static getInstance method and
	/// invokes the named Java method with args; if either lookup yields null, nothing is called.
	/// </summary>
	public static void CallJavaFunction(string functionName, params object[] args) {
          AndroidJavaClass jc = new AndroidJavaClass(ActivityName);
          if (jc != null) {
              
              AndroidJavaObject currentActivity = jc.CallStatic<AndroidJavaObject>("getInstance");
              
              if (currentActivity != null) {
                  currentActivity.Call(functionName, args);
              }
          }
      }
	  
	  /// <summary>
	  /// Each of the three wrappers below forwards one method name to CallJavaFunction.
	  /// </summary>
	  public static void ShowAds() {
      
          CallJavaFunction("ShowAds");
      }
	  
	  public static void HideAds() {
      
          CallJavaFunction("HideAllAds");
      }
	  
	  
	  public static void TapJoyAction() {
      
          CallJavaFunction("TapJoyAction");
      }
	
	/// <summary>
	/// Coroutine: waits for the download, then sets the result as the renderer's main texture on
	/// success, or logs the error together with the URL.
	/// </summary>
	IEnumerator SetAd (Renderer r, string url) {
		WWW www = new WWW(url);
        yield return www;
		
		if(string.IsNullOrEmpty(www.error)){
			r.material.mainTexture = www.texture;
		}else {
			Debug.Log(www.error + ": " + url);
		}
	}
	
	void OpenURL(string url) {
		// In the web player the page's top window is redirected through JavaScript; elsewhere the
		// system URL opener is used.
		if(GfxSettings.CurrentGfxSettings == eGfxPreset.WebPlayer){
			// Backslashes are doubled before quotes are escaped so the URL fits inside the
			// single-quoted JavaScript literal; in the other order, the backslash added before
			// each quote would itself be doubled. A null URL becomes empty.
			string safeUrl = (url ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
			Application.ExternalEval("top.window.location = '" + safeUrl + "'");
		}else{
			Application.OpenURL(url);
		}
	}
	
}
