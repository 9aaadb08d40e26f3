/*
 * Keeps the game's graphics and feedback options as static state, set up once when the class is
 * first used: a preset chosen by platform fills the fields, then any values stored in PlayerPrefs
 * override them. Most public setters store the value, write it to PlayerPrefs and, for bloom, glow
 * and vignetting, toggle the matching image effect on the main camera. UsePreset writes fields
 * directly, with no saving and no camera changes. Quality applies one of three bundles through the
 * setters, so those values are saved. InitSettings copies the current effect flags onto the
 * components of a given camera.
 */
using UnityEngine;

public class GfxSettings : MonoBehaviour
{
	public GfxSettings()
	{
	}

	/// <summary>
	/// Backing fields for the static properties below; they start false or zero until the static
	/// constructor runs.
	/// </summary>
	private static	bool 		bloom;
	private static	bool		glow;
	private static	bool		vignetting;
	private static	bool		alphaTextures;
	private static	bool		bumpedMaterilas;
	private static	bool 		antialiasing;
	private static	bool		particles;
	private static	bool 		shadows;
	private static	bool		vSync;
	private static int 			screenRes;
	private static	bool 		vibrate;
	private static	bool		isEditor;
	private static	eQuality	quality;
	
	
	private static eSize screenSize = eSize.Large;
	
	/// <summary>
	/// Runs once, before the first use of any static member, so every read of a setting sees the
	/// platform preset merged with saved values.
	/// </summary>
	static GfxSettings ()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			isEditor = true;
		}
		
		// iPhone, and any platform not listed, leave DefaultGfxSettings at its enum default value.
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
		{
			DefaultGfxSettings = eGfxPreset.Android;
			break;
		}
		case RuntimePlatform.IPhonePlayer:
		{
			break;
		}
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsWebPlayer:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.OSXDashboardPlayer:
		case RuntimePlatform.WindowsEditor:
		{
			DefaultGfxSettings = eGfxPreset.WebPlayer;
			break;
		}
		}
		Debug.Log("GFX Settings: " + DefaultGfxSettings);
		
		// UsePreset only fills the fields, so the platform preset itself is never written to
		// PlayerPrefs.
		UsePreset(DefaultGfxSettings);
		
		// Saved values go through the property setters, so each restore also writes its key back
		// and, for effects, tries to toggle the main camera's component.
		if(PlayerPrefs.HasKey("GfxBloom"))
		{
			Bloom = PlayerPrefs.GetInt("GfxBloom") == 1;
		}
		
		if(PlayerPrefs.HasKey("GfxGlow"))
		{
			Glow = PlayerPrefs.GetInt("GfxGlow") == 1;
		}
		
		if(PlayerPrefs.HasKey("GfxVignetting"))
		{
			Vignetting = PlayerPrefs.GetInt("GfxVignetting") == 1;
		}
		
		if(PlayerPrefs.HasKey("GfxAntialiasing"))
		{
			Antialiasing = PlayerPrefs.GetInt("GfxAntialiasing") == 1;
		}
		
		if(PlayerPrefs.HasKey("GfxShadows"))
		{
			Shadows = PlayerPrefs.GetInt("GfxShadows") == 1;
		}
		
		if(PlayerPrefs.HasKey("GfxVSync"))
		{
			VSync = PlayerPrefs.GetInt("GfxVSync") == 1;
		}
		
		if(PlayerPrefs.HasKey("Vibrate"))
		{
			vibrate = PlayerPrefs.GetInt("Vibrate", 0) == 1;
		}
		
		// Because this runs after the flags above, a stored quality that differs from the field's
		// current value reapplies its bundle and overwrites those restored flags. The two flags
		// below load afterward and keep their stored values.
		if(PlayerPrefs.HasKey("Quality"))
		{
			Quality = (eQuality)PlayerPrefs.GetInt("Quality", 1);
		}
		
		if(PlayerPrefs.HasKey("GfxAlphaTextures"))
		{
			AlphaTextures = PlayerPrefs.GetInt("GfxAlphaTextures") == 1;
		}
		
		if(PlayerPrefs.HasKey("GfxBumpedMaterilas"))
		{
			BumpedMaterilas = PlayerPrefs.GetInt("GfxBumpedMaterilas") == 1;
		}
	}
	
	/// <summary>
	/// The getter is true if any one of the three effects is on. The setter switches all three
	/// together, and each one is saved.
	/// </summary>
	public static bool PostEffects
	{
		get
		{
			return bloom || glow || vignetting;
		}
		
		set
		{
			Vignetting = value;
			Glow = value;
			Bloom = value;
		}
	}
	
	public static bool Bloom
	{
		get
		{
			return bloom;
		}
		
		// Bloom, Glow and Vignetting save and apply through their Enable helpers, which need
		// Camera.mainCamera.
		set
		{
			bloom = value;
			
			EnableBloom(value);
		}
	}
	
	public static bool Glow
	{
		get
		{
			return glow;
		}
		
		set
		{
			glow = value;
			
			EnableGlow(value);
		}
	}
	
	public static bool Vignetting
	{
		get
		{
			return vignetting;
		}
		
		set
		{
			vignetting = value;
			
			EnableVignetting(value);
		}
	}
	
	/// <summary>
	/// AlphaTextures and BumpedMaterilas are only stored and saved; their helpers write the key and
	/// nothing else.
	/// </summary>
	public static bool AlphaTextures
	{
		get
		{
			return alphaTextures;
		}
		
		set
		{
			alphaTextures = value;
			
			EnableAlphaTextures(alphaTextures);
		}
	}
	
	public static bool BumpedMaterilas
	{
		get
		{
			return bumpedMaterilas;
		}
		
		set
		{
			bumpedMaterilas = value;
			
			EnableBumpedMaterilas(bumpedMaterilas);
		}
	}
	
	public static bool Antialiasing
	{
		get
		{
			return antialiasing;
		}
		
		set
		{
			// The assignment inside the argument updates the field first and then saves 1 or 0.
			PlayerPrefs.SetInt("GfxAntialiasing", (antialiasing = value) ? 1 : 0);
			
			//use x4 multisampling if antialiasiong is on
			QualitySettings.antiAliasing = antialiasing ? 4 : 0;
		}
	}
	
	public static bool Particles
	{
		get
		{
			return particles;
		}
		
		set
		{
			// Saved under "Particles", a key the static constructor does not read back.
			PlayerPrefs.SetInt("Particles", (particles = value) ? 1 : 0);
		}
	}
	
	public static bool Shadows
	{
		get
		{
			return shadows;
		}
		
		set
		{
			// EnableShadow has an empty body, so this setter only stores and saves the flag.
			PlayerPrefs.SetInt("GfxShadows", (shadows = value) ? 1 : 0);
			
			EnableShadow(value);
		}
	}
	
	public static bool VSync
	{
		get
		{
			return vSync;
		}
		
		set
		{
			PlayerPrefs.SetInt("GfxVSync", (vSync = value) ? 1 : 0);
	}
	}
		

	public static int ScreenRes
	{
		get
		{
			return screenRes;
		}
		
		set
		{
			// Saved under "ScreenResolution", a key the static constructor does not restore.
			PlayerPrefs.SetInt("ScreenResolution", screenRes = value);
		}
	}
	
	public static bool Vibrate
	{
		get
		{
			return vibrate;
		}
		
		set
		{
			PlayerPrefs.SetInt("Vibrate", (vibrate = value) ? 1 : 0);
		}
	}
	
	public static bool IsEditor
	{
		get
		{
			return isEditor;
		}
	}
	
	public static eQuality Quality
	{
		get
		{
			return quality;
		}
		
		set
		{
			// Setting the same value again does nothing, so no flags get reapplied.
			if(value != quality)
			{
				PlayerPrefs.SetInt("Quality", (int)(quality = value));
				
				UseQualitySettings(value);
			}
		}
	}
	
	/// <summary>
	/// The preset picked by platform in the static constructor; CurrentGfxSettings is whichever one
	/// UsePreset applied last.
	/// </summary>
	public static eGfxPreset DefaultGfxSettings
	{
		get;
		private set;
	}
	
	public static eGfxPreset CurrentGfxSettings
	{
		get;
		private set;
	}
	
	public static eSize ScreenSize
	{
		get { return screenSize; }
		private set { screenSize = value; }
	}
	
	private static bool lowResolutionScreen;
	
	public static bool LowResolutionScreen
	{
		get { return lowResolutionScreen; }
		private set { lowResolutionScreen = value; }
	}
	
	/// <summary>
	/// The Android and Ipad1 presets turn every flag off, including vibrate.
	/// </summary>
	public static void UsePreset(eGfxPreset preset)
	{
		CurrentGfxSettings = preset;
		
		switch(preset)
		{
		case eGfxPreset.Android:
		case eGfxPreset.Ipad1:
		{
			bloom = false;
			glow = false;
			vignetting = false;
			antialiasing = false;
			shadows = false;
			vSync = false;
			vibrate = false;
			alphaTextures = false;
			bumpedMaterilas = false;
			break;
		}
		case eGfxPreset.Ipad2:
		{
			bloom = true;
			glow = false;
			vignetting = true;
			antialiasing = false;
			shadows = false;
			vSync = false;
			vibrate = false;
			alphaTextures = true;
			bumpedMaterilas = true;
			break;
		}
		// Unlike the other presets, this one leaves vibrate as it was.
		case eGfxPreset.WebPlayer:
		{
			bloom = true;
			glow = true;
			vignetting = true;
			antialiasing = true;
			shadows = true;
			vSync = true;
			alphaTextures = true;
			bumpedMaterilas = true;
			break;
		}
		}
	}

	/// <summary>
	/// The component is found by type name. The flag is saved even when the main camera has no such
	/// component.
	/// </summary>
	private static void EnableBloom(bool enabled)
	{
		BloomAndLensFlares bloomEffect = (BloomAndLensFlares)Camera.mainCamera.GetComponent("BloomAndLensFlares");
		
		if(bloomEffect != null)
		{
			bloomEffect.enabled = enabled;
		} 
		
		PlayerPrefs.SetInt("GfxBloom", enabled ? 1 : 0);
	}

	private static void EnableGlow(bool enabled)
	{
		GlowEffect glow = Camera.mainCamera.GetComponent<GlowEffect>();
		if(glow)
		{
			glow.enabled = enabled;
		} 
		
		PlayerPrefs.SetInt("GfxGlow", enabled ? 1 : 0);
	}
	
	private static void EnableVignetting(bool enabled)
	{
		Vignetting v = Camera.mainCamera.GetComponent<Vignetting>();
		if(v)
		{
			v.enabled = enabled;
		} 
		
		PlayerPrefs.SetInt("GfxVignetting", enabled ? 1 : 0);
	}
	
	private static void EnableAlphaTextures(bool enabled)
	{
		PlayerPrefs.SetInt("GfxAlphaTextures", enabled ? 1 : 0);
	}
	
	private static void EnableBumpedMaterilas(bool enabled)
	{
		PlayerPrefs.SetInt("GfxBumpedMaterilas", enabled ? 1 : 0);
	}
	
	private static void EnableShadow(bool enabled)
	{
	}
	
	/// <summary>
	/// Works on the given camera, not on Camera.mainCamera, and only reads the current flags.
	/// Missing components are logged and skipped.
	/// </summary>
	public static void InitSettings(Camera camera)
	{
		BloomAndLensFlares bloom = (BloomAndLensFlares)camera.GetComponent(typeof(BloomAndLensFlares));
		GlowEffect glow = camera.GetComponent<GlowEffect>();
		Vignetting v = camera.GetComponent<Vignetting>();
		
		if(bloom != null)
		{
			Debug.Log("Enable bloom: " + GfxSettings.Bloom);
			bloom.enabled = GfxSettings.Bloom;
		} else
		{
			Debug.Log("No bloom cmoponent!");
		}
		
		if(glow != null)
		{
			Debug.Log("Enable glow: " + GfxSettings.Glow);
			glow.enabled = GfxSettings.Glow;
		} else
		{
			Debug.Log("No glow cmoponent!");
		}
		
		if(v != null)
		{
			Debug.Log("Enable vignetting: " + GfxSettings.Vignetting);
			v.enabled = GfxSettings.Vignetting;
		} else
		{
			Debug.Log("No vignetting cmoponent!");
		}
	}
	
	/// <summary>
	/// Goes through the setters, so each flag is saved and applied. Shadows, Particles, Vibrate and
	/// ScreenRes are not touched.
	/// </summary>
	private static void UseQualitySettings(eQuality val)
	{
		switch(val)
		{
		case eQuality.Low:
		{
			Bloom = false;
			Glow = false;
			Vignetting = false;
			Antialiasing = false;
			VSync = false;
				AlphaTextures = false;
				BumpedMaterilas = false;
			break;
		}
		case eQuality.Mid:
		{
			Bloom = true;
			Glow = false;
			Vignetting = true;
			Antialiasing = false;
			VSync = false;
				AlphaTextures = true;
				BumpedMaterilas = true;
			break;
		}
		case eQuality.High:
		{
			Bloom = true;
			Glow = true;
			Vignetting = true;
			Antialiasing = true;
			VSync = true;
				AlphaTextures = true;
				BumpedMaterilas = true;
			break;
		}
		}
	}
}
