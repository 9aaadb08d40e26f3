/*
 * Shows barValue on a progress bar and a bow marker, refreshed by a coroutine about every 0.02
 * seconds, and slides the bar in and out. Start calls hideImmediately before starting the loop,
 * which records the shown and hidden x positions that both slides need. show and hide start a
 * slide only when the hidden flag says the bar is in the opposite state, and the flag flips only
 * when the slide ends.
 */
using UnityEngine;
using System.Collections;

public class FaithStuff : MonoBehaviour
{
    public UIProgressBar pBar_Faith;
    public float barValue = 0.0f;
    public Transform bow;
    public ParticleEmitter emitter;

    private Vector3 bowPos;
    private bool isHidden = false;
    public bool isHeadChangeAllowed = true;
    private float origX;
    private float hiddenX;
    private WaitForSeconds waitTime = new WaitForSeconds(.02f);

    private float bowMin = -180;
    private float bowMax = 160;

    void Start()
    {
        pBar_Faith.Value = barValue;
        bowPos = new Vector3(0, -5, -1);
        hideImmediately();
        StartCoroutine("UpdateBar");
    }

    public IEnumerator UpdateBar()
    {
        while (true)
        {
            pBar_Faith.Value = barValue;
            // Maps 0..1 to -200..170 and then clamps to -180..160. For example, 0.5 gives -15, and
            // 0 gives -200, which is clamped to -180.
            bowPos.x = barValue * 370.0f - 200f;
            if (bowPos.x < bowMin)
                bowPos.x = bowMin;
            if (bowPos.x > bowMax)
                bowPos.x = bowMax;

            bow.localPosition = bowPos;

            // The emitter runs only while the bar is above 0.9.
            if (barValue > 0.9f)
                emitter.emit = true;
            else
                emitter.emit = false;
            yield return this.waitTime;
        }
    }
    private IEnumerator showAnim()
    {
        // The bar moves until its local x returns to the shown position.
        while (pBar_Faith.transform.localPosition.x < origX)
        {
            pBar_Faith.transform.Translate(Vector3.down * Time.deltaTime * 300f);
            yield return new WaitForEndOfFrame();
        }
        // The final position is snapped to the exact target, because the per-frame steps can
        // overshoot it.
        pBar_Faith.transform.localPosition = new Vector3(origX, pBar_Faith.transform.localPosition.y, pBar_Faith.transform.localPosition.z);
        this.isHidden = false;
        yield return 0;
    }

    public void show()
    {
        if (this.isHidden)
            StartCoroutine("showAnim");
    }

    private IEnumerator hideAnim()
    {
        while (pBar_Faith.transform.localPosition.x > this.hiddenX)
        {
            pBar_Faith.transform.Translate(Vector3.up * Time.deltaTime * 150f);
            yield return new WaitForEndOfFrame();
        }
        pBar_Faith.transform.localPosition = new Vector3(this.hiddenX, pBar_Faith.transform.localPosition.y, pBar_Faith.transform.localPosition.z);
        isHidden = true;
        yield return 0;
    }

    public void hide()
    {
        if (!isHidden)
            StartCoroutine("hideAnim");
    }

    void hideImmediately()
    {
        if (!isHidden)
        {
            origX = pBar_Faith.transform.localPosition.x;
            // Shifts the bar 200 units along its own up axis. The resulting local x becomes the
            // hidden target.
            pBar_Faith.transform.Translate(Vector3.up * 200f);
            hiddenX = pBar_Faith.transform.localPosition.x;
        }
        isHidden = true;
    }
}
