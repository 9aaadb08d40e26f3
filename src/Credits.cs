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
        // Any key or touch leaves the credits; nothing happens unless a listener is set.
        if (Input.anyKeyDown)
        {
            if (OnToMenu != null)
            {
                OnToMenu(eMenus.mainMenu);
            }
        }
    }
}
