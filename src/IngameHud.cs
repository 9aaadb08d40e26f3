/*
 * Holds the in-game HUD widgets and lays them out against the edges of the GUI camera's visible
 * area. Hiding and end-game mode move widgets far off screen by shifting their local positions
 * instead of disabling them. positionThis places each widget and runs again through
 * OnLayoutChanged.
 */
using System;

using UnityEngine;


public class IngameHud : MonoBehaviour
{
    public GiftCounter giftCounter;
    public Progress progress;
    public Score score;
    public FaithStuff faithStuff;
    public Controls controls;
    public Powerups powerups;
    public Endgame endgame;
    public GameObject gameplayHints;
    public GameObject powerupHints;
    public Fullscreen fullscreen;
    public Mute mute;
    public GameObject upperLeft;
    public GameObject topRight;

    public void Awake()
    {
    }

    public void Hide()
    {
        // Moving 30000 units up takes the whole HUD out of view while its objects stay active;
        // Show returns it to the origin.
        transform.localPosition = Vector3.up * 30000f;
    }

    public void Show()
    {
        transform.localPosition = Vector3.zero;
    }

    public void SetToEndGameMode()
    {
        // Only controls is null-checked, so it may be absent; the powerups panel is pushed further
        // than the rest, 60000 units.
        faithStuff.isHeadChangeAllowed = false;
        endgame.AnimThings();
        endgame.transform.localPosition = Vector3.zero;
        giftCounter.transform.localPosition += Vector3.up * 10000f;
        score.transform.localPosition += Vector3.up * 10000f;
        progress.transform.localPosition += Vector3.up * 10000f;
        powerups.transform.localPosition += Vector3.up * 60000f;
        gameplayHints.transform.localPosition += Vector3.up * 10000f;
        powerupHints.transform.localPosition += Vector3.up * 10000f;
        topRight.transform.localPosition += Vector3.up * 10000f;
        if (controls != null)
        {
            controls.transform.localPosition += Vector3.up * 10000f;
        }
    }

    public void OnLayoutChanged()
    {
        positionThis();
    }

    private void positionThis()
    {
        // Half extents of the orthographic view: with size 384 on a 1024x768 screen, halfHeight is
        // 384 and halfWidth is 512, which puts the score at (-442, 339); with no GUI camera both
        // stay 0.
        float halfWidth = 0f;
        float halfHeight = 0f;
        if (GuiManagerExtra.guiCam != null)
        {
            halfHeight = GuiManagerExtra.guiCam.orthographicSize;
            halfWidth = GuiManagerExtra.guiCam.orthographicSize * ((float)Screen.width / Screen.height);
        }

        giftCounter.transform.localPosition = new Vector3(0f, -halfHeight + 100f, giftCounter.transform.localPosition.z);
        gameplayHints.transform.localPosition = new Vector3(0f, -halfHeight + 170f, gameplayHints.transform.localPosition.z);
        powerupHints.transform.localPosition = new Vector3(halfWidth + 300f, halfHeight + 155f, powerupHints.transform.localPosition.z);
        score.transform.localPosition = new Vector3(-halfWidth + 70f, halfHeight - 45f, score.transform.localPosition.z);
        faithStuff.transform.localPosition = new Vector3(-halfWidth, 0f, faithStuff.transform.localPosition.z);
        powerups.transform.localPosition = new Vector3(halfWidth, 0f, powerups.transform.localPosition.z);

        // The fullscreen and mute buttons are placed only under the web player preset.
        if (GfxSettings.CurrentGfxSettings == eGfxPreset.WebPlayer)
        {
            fullscreen.transform.localPosition = new Vector3(halfWidth - 50f, -35f, fullscreen.transform.localPosition.z);
            mute.transform.localPosition = new Vector3(-halfWidth + 105f, -35f, mute.transform.localPosition.z);
        }

        topRight.transform.localPosition = new Vector3(halfWidth, halfHeight, topRight.transform.localPosition.z);
    }
}
