/*
 * Loads the next scene additively in the background while cycling the loading sprite's frames
 * every 0.3 seconds, then destroys the loading object.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    public GameObject parent;
    public PackedSprite pS_LoadingText;
    private AsyncOperation ao;
    private WaitForSeconds waitTime = new WaitForSeconds(0.3f);
    private int actState = 0;

    void Start()
    {
        // A nextScene of -1 means no explicit target, so the track scene is loaded.
        if (Ingamelogic.Instance.nextScene != -1)
            ao = Application.LoadLevelAdditiveAsync(Ingamelogic.Instance.nextScene);
        else
            ao = Application.LoadLevelAdditiveAsync("track");
        StartCoroutine("AnimLoading");
    }

    void Update()
    {
        if (ao.progress == 1)
        {
            OnLoadFinshed();
            pS_LoadingText.SetState(pS_LoadingText.States.Length - 1);
        }
    }

    IEnumerator AnimLoading()
    {
        while (true)
        {
            pS_LoadingText.SetState(actState);
            actState++;
            if (actState >= pS_LoadingText.States.Length)
                actState = 0;
            yield return waitTime;
        }
    }

    void OnLoadFinshed()
    {
		// Only the track load needs Base initialized; nextScene is reset to -1 afterwards.
		if(Ingamelogic.Instance.nextScene == -1)
			GameObject.Find("Base").GetComponent<Base>().Init();
		
		Ingamelogic.Instance.nextScene = -1;
        Destroy(parent);
    }
}
