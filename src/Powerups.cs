/*
 * Maps each ePowerups value to its HUD icon and hides or shows an icon by moving it 10000 units
 * down or up. The icon's own IsVisible flag stops it from being shifted twice in the same
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Powerups : MonoBehaviour
{

    public Powerup horseshoe, cake, carrot;
    public Dictionary<ePowerups,Powerup> dPowerups;

    void Awake() {
        dPowerups =new Dictionary<ePowerups, Powerup>(){{ePowerups.horseshoe, horseshoe},{ePowerups.cake, cake},{ePowerups.carrot, carrot}};
        // Each Powerup starts with IsVisible true, so each one is shifted down exactly once here.
        setPowerupVisibility(ePowerups.horseshoe,false);
        setPowerupVisibility(ePowerups.cake,false);
        setPowerupVisibility(ePowerups.carrot,false);
    }

    /// <summary>
    /// Asking for the state an icon already has does nothing. A key missing from dPowerups throws.
    /// </summary>
    public void setPowerupVisibility(ePowerups which, bool isVisible) {
        if (dPowerups[which].IsVisible && !isVisible) {
            //hide
            dPowerups[which].transform.localPosition += Vector3.down * 10000;
            dPowerups[which].IsVisible = false;
        } else if (!dPowerups[which].IsVisible && isVisible){
            //show
            dPowerups[which].transform.localPosition += Vector3.up * 10000;
            dPowerups[which].IsVisible = true;
        }
    }
}
