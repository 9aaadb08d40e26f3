using UnityEngine;


/// <summary>
/// Pickup that grants the carrot bonus; it is collected as the horseshoe is.
/// </summary>
public class Carrot : Horseshoe
{
    protected override void grantBonus() {
        Ingamelogic.Instance.enableCarrotBonus();
    }

    protected override EffectSounds collectSound {
        get { return EffectSounds.itembox; }
    }
}
