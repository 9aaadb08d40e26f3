/*
 * Runs the options screen: music and effect volume changes go live to SoundManager while the
 * values it opened with are remembered. Apply stores the chosen graphics level in GfxSettings and
 * keeps the volumes; Back restores the remembered volumes unless Apply already ran. Slider and
 * toggle changes pass through the change methods, which ignore everything until Start has
 * finished.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
    public Btn btn_Apply;
    public Btn btn_Back;
	
	public Btn btn_Music;
    public Btn btn_Sound;
	
	
	public SliderOption graphics;
    public SliderOption music;
    public SliderOption effects;
	
	private float originalMusicVol;
	private float originalEffectsVol;
	private float originalGraphics;
	private float newGraphics;
	
	/// <summary>
	/// isAccepted decides whether back restores volumes; hasStarted blocks change events raised
	/// while Start sets up the sliders.
	/// </summary>
	private bool isAccepted;
	private bool hasStarted;
	
	private bool canPlay = true;
	
	public delegate void dOnToMenu(eMenus goTo);
	public dOnToMenu OnToMenu;
	
	void Awake()
	{
	  //Inicio los botones 3D
	    btn_Apply.Init(OnBbtn_Apply);
	    btn_Back.Init(OnBtn_Back);
		
		btn_Music.Init(OnMusicBtn);
	    btn_Sound.Init(OnSoundBtn);
		
		// A volume of exactly 0 shows the toggle as off; any other value shows it as on.
		if(SoundManager.Instance.MusicVolume == 0.0f)
			btn_Music.SetToggleState(false);
		else
			btn_Music.SetToggleState(true);
			
		if(SoundManager.Instance.EffectsVolume == 0.0f)
			btn_Sound.SetToggleState(false);
		else
			btn_Sound.SetToggleState(true);
	
		originalMusicVol = SoundManager.Instance.MusicVolume;
		originalEffectsVol = SoundManager.Instance.EffectsVolume;
		
		// Quality is mapped onto the 0 to 1 slider by halving, so levels 0, 1 and 2 land on 0, 0.5
		// and 1, matching the three graphics sensors made in Start; acceptChanges doubles it back.
		originalGraphics = ((float)GfxSettings.Quality)/2;
		newGraphics = originalGraphics;
		
	
		music.OnSliderValChanged = OnMusicVolChanged;
		effects.OnSliderValChanged = OnEffectsVolChanged;
		graphics.OnSliderValChanged = OnGraphicsChanged;
		
		music.startValue = SoundManager.Instance.MusicVolume;
		effects.startValue = SoundManager.Instance.EffectsVolume;
		graphics.startValue = originalGraphics;
		// Outside the web player the graphics slider is hidden, so newGraphics stays at the
		// current quality and Apply writes it back unchanged.
		if(GfxSettings.CurrentGfxSettings != eGfxPreset.WebPlayer)
			{
				graphics.gameObject.SetActiveRecursively(false);
			}
	}
	
	// Use this for initialization
	void Start ()
	{
		originalMusicVol = SoundManager.Instance.MusicVolume;
		originalEffectsVol = SoundManager.Instance.EffectsVolume;
		originalGraphics = ((float)GfxSettings.Quality)/2;

		music.startValue = SoundManager.Instance.MusicVolume;
		effects.startValue = SoundManager.Instance.EffectsVolume;
		graphics.startValue = originalGraphics;
		
		// Setting these values may raise change events; hasStarted is still false at this point,
		// so they cannot alter SoundManager.
		music.setValue(music.startValue);
		effects.setValue(effects.startValue);
		graphics.setValue(graphics.startValue);
		
		// Five sensors give steps of 0.25; three give 0, 0.5 and 1.
		music.setSensors(5);
		effects.setSensors(5);
		graphics.setSensors(3);
		
		
		hasStarted = true;
	}
	
	public void changeEffectsVol(float newVal)
	{
		if(!hasStarted)
		   return;
		
		// Values outside 0 to 1 are ignored.
		if(newVal <= 1 && newVal >= 0)
		   SoundManager.Instance.EffectsVolume = newVal;
	}
	
	public void changeMusicVol(float newVal)
	{
		if(!hasStarted)
		   return;
		
		// Raising music from silence while no music mode is active also starts General music.
		if(SoundManager.Instance.MusicMode == MusicModes.None && newVal > 0.0f)
		   SoundManager.Instance.SetMusicMode(MusicModes.General);
		
		if(newVal <= 1 && newVal >= 0)
		   SoundManager.Instance.MusicVolume = newVal;
	}
	
	public void changeGraphics(float newVal)
	{
		if(!hasStarted)
		   return;
		
		if(newVal != newGraphics)
			newGraphics = newVal;
	}
	
	public void acceptChanges()
	{
		// The float-to-enum cast truncates; a slider value of 0.5 becomes 1.
		GfxSettings.Quality = (eQuality)(newGraphics *2);
		isAccepted = true;
	}
	
	
	public void back()
	{
		// Only the volumes are rolled back; graphics are never written without Apply.
		if(!isAccepted)
		{
		  SoundManager.Instance.EffectsVolume = originalEffectsVol;
	      SoundManager.Instance.MusicVolume = originalMusicVol;
		}
		
	}
	
	void OnMusicVolChanged(float newVal)
	{
		changeMusicVol(newVal);
	}
	
	void OnEffectsVolChanged(float newVal)
	{
		changeEffectsVol(newVal);
	}
	
	void OnGraphicsChanged(float newVal)
	{
		changeGraphics(newVal);
	}
	
	void OnMusicBtn()
	{
		// The toggle sets full volume or silence through changeMusicVol, so it is also ignored
		// before Start.
		if(SoundManager.Instance.MusicVolume == 0.0f)
			changeMusicVol(1);
		else
			changeMusicVol(0);
	}
	
	void OnSoundBtn()
	{
		if(SoundManager.Instance.EffectsVolume == 0.0f)
			changeEffectsVol(1);
		else
			changeEffectsVol(0);
	}
	
	///////////////////
	///   BTN BBTN_L  //
	///////////////////
	public void OnBgr_L_Input(ref POINTER_INFO ptr) 
	{
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.TAP:
		       	
		      break;
        }
	}
	
	///////////////////
	///   BTN APPLY  //
	///////////////////
	public void OnBbtn_Apply_Input(ref POINTER_INFO ptr) 
	{
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		      	 SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			     acceptChanges();
				 // OnToMenu may be unset, for example when this screen was not created by
				 // MainMenuHud; then nothing navigates.
				 if(OnToMenu != null) {
					OnToMenu(eMenus.mainMenu);
				 }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				  SoundManager.Instance.PlayGUI(GUISounds.click01);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
        }
	}
	
	///////////////////
	///   BTN APPLY PC//
	///////////////////
	public void OnBbtn_Apply() 
	{
		    // The PC version reloads the main_menu scene instead of calling OnToMenu.
		    SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
		    acceptChanges();
			Application.LoadLevel("main_menu");
		     
	}
	
	///////////////////
	///   BTN BACK  //
	///////////////////
	public void OnBtn_Back_Input(ref POINTER_INFO ptr) 
	{
	    switch (ptr.evt) {
		   case POINTER_INFO.INPUT_EVENT.RELEASE:
		       SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
			   back();
			   if(OnToMenu != null) {
				  OnToMenu(eMenus.mainMenu);
				}
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.TAP:
		       if(canPlay){
				   SoundManager.Instance.PlayGUI(GUISounds.click01);
				   canPlay = false;
			   }
		      break;
			  
			  case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				  canPlay = true;
		        break;
        }
	}
	
	///////////////////
	///   BTN BACK PC//
	///////////////////
	public void OnBtn_Back() 
	{
		   SoundManager.Instance.PlayGUI(GUISounds.click02Tap);
		   back();
		   Application.LoadLevel("main_menu");
		     
	}
	
}
