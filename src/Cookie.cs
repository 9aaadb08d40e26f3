using UnityEngine;


/// <summary>
/// Pickup that grants the cookie bonus; it is collected as the horseshoe is.
/// </summary>
public class Cookie : Horseshoe
{
    protected override void grantBonus() {
        Ingamelogic.Instance.enableCookieBonus();
    }

    protected override EffectSounds collectSound {
        get { return EffectSounds.itembox; }
    }
}
