/*
 * Wraps a UISlider and reports each value change, whether dragged or picked by a tap sensor,
 * through OnSliderValChanged.
 */
using	UnityEngine;

public class SliderOption : MonoBehaviour{
	
	public delegate void dOnSliderValChanged(float value);
	public dOnSliderValChanged	OnSliderValChanged;
	
	//objetos, los vincularemos en el inspector
	public UISlider slider;
	public SpriteText lbl_OptionName;
	
	//prendab adonde se inicia el slider
	public float startValue;
	
	//prefab del sensor del taper
	public GameObject	pSliderSensor;
	
	void	Awake()
	{
		
		
		slider.SetValueChangedDelegate( new EZValueChangedDelegate(OnSlider_ValueChanged) );
		slider.defaultValue = startValue;
	}
	
	public void setValue(float newVal)
	{
		slider.Value = newVal;
	}
	
	// valores posibles del slider
public void setSensors(int sensorCount)
	{
		
		GameObject go;
		SliderSensor _tapSeeker;
		
		// Sensors split the width evenly from the left edge, with values spread from 0 to 1: five
		// sensors on a slider 200 wide are each 40 wide at x -100, -60, -20, 20 and 60, with
		// values 0 to 1 in steps of 0.25. With one sensor the increment is infinite but unused.
		float valIncr = 1.0f / (sensorCount - 1);
		
		float val = 0;
		float iniX = -slider.width / 2;
		
		float sensorWidth = slider.width / sensorCount;
		float sensorHeight = slider.height;
		
		for(int i= 0; i < sensorCount; i++){
			

			go = Instantiate(pSliderSensor) as GameObject;
			go.transform.parent = slider.transform;
			go.transform.localPosition = new Vector3(iniX, 0, -0.01f);
			iniX += sensorWidth;
		    	
			_tapSeeker = go.GetComponent<SliderSensor>();
			
			_tapSeeker.btn_Sensor.width = sensorWidth;
			_tapSeeker.btn_Sensor.height = sensorHeight;
			_tapSeeker.Val = val;
			val += valIncr;
			_tapSeeker.OnTapSensed = OnSensorSensedTap;
			
			
		}
	}
	
	private void	OnSensorSensedTap(float val)
	{
		slider.Value = val;
		if(OnSliderValChanged != null)
			OnSliderValChanged(slider.Value);
	}
	
	
	private	void	OnSlider_ValueChanged(IUIObject obj) 
    {
		if(OnSliderValChanged != null )
			OnSliderValChanged(slider.Value);
    }
    
}
