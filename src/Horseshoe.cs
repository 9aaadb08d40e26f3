using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Pickup that grants the horseshoe bonus when the sleigh's trigger collider enters it.
/// </summary>
public class Horseshoe : MonoBehaviour
{
    Trigger trigger;

	// Use this for initialization
	void Start () {
         trigger = gameObject.GetComponent<Trigger>();
         trigger.Enter += new Trigger.TriggerEvent(onEnter);
	}
	
	// Update is called once per frame
	void Update () {
    
	}

    IEnumerator animateCollect()
    {
        // Flies the pickup along its local Z until its world height passes 100, then hides it.
        while (transform.position.y < 100) {
            transform.Translate(new Vector3(0f, 0f, 10f * Time.deltaTime));
	    yield return new WaitForEndOfFrame();
        }
        gameObject.SetActiveRecursively(false);
        yield return 0;
    }

    // The cookie and the carrot are collected the same way, each granting its own bonus.
    protected virtual void grantBonus() {
        Ingamelogic.Instance.enableHorseshoeBonus();
    }

    protected virtual EffectSounds collectSound {
        get { return EffectSounds.horseShoe; }
    }

    void onEnter(Trigger t, Collider c) {
        // Only the sleigh's large trigger capsule counts; any other collider entering is ignored.
        if (c == Ingamelogic.Instance.santaTriggerCollider) {
            grantBonus();
            // Disabled first so the pickup cannot fire again while it flies away.
            gameObject.collider.enabled = false;
            StartCoroutine(animateCollect());
            SoundManager.Instance.PlayIngameSound(collectSound, gameObject);
        }
    }

}
