using UnityEngine;

public class Credits : MonoBehaviour
{
    public delegate void dOnToMenu(eMenus goTo);

    public Animation creditAnim;

    public dOnToMenu OnToMenu;

    // Use this for initialization
    void Start()
    {
        // Expects the parent to carry the camera; if it does not, this throws at start.
        GfxSettings.InitSettings(transform.parent.GetComponent<Camera>());

        transform.parent.camera.clearFlags = CameraClearFlags.SolidColor;
    }
    // Update is called once per frame
    void Update()
    {
        // Any key or touch leaves the credits; without a listener it goes back through Loading, as
        // HighScores does.
        if (Input.anyKeyDown)
        {
            if (OnToMenu != null)
            {
                OnToMenu(eMenus.mainMenu);
            }
            else
            {
                Ingamelogic.Instance.nextScene = 0;
                Application.LoadLevel(2);
            }
        }
    }
}
