/*
 * Relays AnimFinshed calls to the OnAnimFinished listener, and does nothing when none is set.
 */
using UnityEngine;

public class MainCam : MonoBehaviour
{
    public delegate void dOnAnimFinished();

    public dOnAnimFinished OnAnimFinished;
	
    private void AnimFinshed()
    {
        if (OnAnimFinished != null)
            OnAnimFinished();
    }
}
