using UnityEngine;


/// <summary>
/// Pickup that grants the carrot bonus; it is collected as the cookie is.
/// </summary>
public class Carrot : Cookie
{
    protected override void grantBonus() {
        Ingamelogic.Instance.enableCarrotBonus();
    }
}
