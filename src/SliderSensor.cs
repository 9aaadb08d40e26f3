using UnityEngine;

/// <summary>
/// One tap area of a SliderOption; a tap reports the slider value it stands for.
/// </summary>
public class SliderSensor : MonoBehaviour
{
	public delegate void dOnTapSensed(float val);

	public UIButton btn_Sensor;
	public float Val;
	public dOnTapSensed OnTapSensed;

	void Awake()
	{
		btn_Sensor.SetInputDelegate(OnBtn_Sensor_Input);
	}

	public void OnBtn_Sensor_Input(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && OnTapSensed != null)
			OnTapSensed(Val);
	}
}
