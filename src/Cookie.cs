using System.Collections;

using UnityEngine;


/// <summary>
/// Pickup that grants the cookie bonus when the sleigh's trigger collider enters it, as Horseshoe does
/// for its own.
/// </summary>
public class Cookie : MonoBehaviour
{
    Trigger trigger;

	void Start () {
         trigger = gameObject.GetComponent<Trigger>();
         trigger.Enter += new Trigger.TriggerEvent(onEnter);
	}

    IEnumerator animateCollect()
    {
        while (transform.position.y < 100) {
            transform.Translate(new Vector3(0f, 0f, 10f * Time.deltaTime));
	    yield return new WaitForEndOfFrame();
        }
        gameObject.SetActiveRecursively(false);
    }

    protected virtual void grantBonus() {
        Ingamelogic.Instance.enableCookieBonus();
    }

    void onEnter(Trigger t, Collider c) {
        if (c == Ingamelogic.Instance.santaTriggerCollider) {
            grantBonus();
            gameObject.collider.enabled = false;
            StartCoroutine(animateCollect());
            SoundManager.Instance.PlayIngameSound(EffectSounds.itembox, gameObject);
        }
    }

}
