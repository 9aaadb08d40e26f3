/*
 * Runs one round of the game as a lazily created singleton. resetGame spawns gifts, bonus pickups
 * and chimneys at scene marker points and starts the intro camera. update handles input, the intro
 * handoff, faith decay and the bonus timers; the class is not a MonoBehaviour, so its owner must
 * call update every frame. getActivedPoint gives the current target, and endGame finishes the
 * round when faith runs out.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class Ingamelogic
{
    /// <summary>
    /// NE FELEJTSD EZEKET AZ ÉRTÉKEKET NÖVELNI HA NÖVELED MAX_GIFTS-t ÉS MAX_BONUSES-t!!!!!!!!!!!!!!!!!!!!!!!!!!!
    /// </summary>
    public static int GIFTS_TO_DELIVER = 35;
    /// <summary>
    /// Used as array sizes when choosing marker points, so the scene needs at least 82 gift points,
    /// and more than 127 since points 126 and 127 are always used.
    /// </summary>
    public static int MAX_BONUSES = 12;
    public static int MAX_GIFTS = 70;
    public int maxGiftsNumber = 10;

	
    public List<GameObject> pickups;
    public List<GameObject> gifts;
    public List<GameObject> chimneys;

    public GameObject santa;
    public DeerControl deers;
    public Collider santaTriggerCollider;

    /// <summary>
    /// Once this reaches 1, the target switches from gifts to chimneys.
    /// </summary>
    public int numCollectedGifts;
    public bool isRunning;
    public float time;
    public float faith;
    public float score;
    public float scoreMultiplier;
    public int numDeliveredGifts;
    public float cookieBonusTime;
    public float carrotBonusTime;
    public float horseshoeBonusTime;
    public int nextScene = -1;

    //frissítéssel minden karakterre
    private float faithDecrease = 0.95f;
    public float maxFaith = 100f;
    public float faithToAdd = 10f;
    
    public bool isFaithBarActived = false;
    public Base _Base;
    
    private static Ingamelogic instance;

    public FaithStuff faithStuff;
    public Powerups powerups;
    /// <summary>
    /// Displayed faith, which climbs toward faith at 10 per second but drops to it at once.
    /// </summary>
    private float tmpFaith;

    /// <summary>
    /// keyPress and updater block further mobile throws for about 0.25 seconds after one is taken.
    /// </summary>
    public bool keyPress = false;
    private float updater = 0;
    /// <summary>
    /// m cycles the music toggle through its numM modes.
    /// </summary>
    private int m = 0;
    private int numM = 2;

    public bool isCookieEnabled = false;
    public bool isCarrotEnabled = false;
    public bool isHorseshoeEnabled = false;

    /// <summary>
    /// True while the intro camera animation plays; update waits for the animation to stop.
    /// </summary>
    private bool starting;
    private GameObject startCam;
    private GameObject activeChimney;

    /// <summary>
    /// Created on first access with no scene lookups; resetGame must run before update or the bonus
    /// methods, which use the references it fills in.
    /// </summary>
    public static Ingamelogic Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Ingamelogic();
            }
            return instance;
        }
    }

    public void update()
    {
        // Consumes the throw flag so one tap counts once; later taps are ignored until updater
        // passes 0.25 seconds.
        if (!keyPress && _Base.MobileControl.ThrowGift)
        {
            _Base.MobileControl.ThrowGift = false;
            keyPress = true;
            updater = 0;
        }



        if (Input.GetKeyUp(KeyCode.Escape))
        {
            score = 0;
            nextScene = 0;
            // Escape clears the score and loads scene index 2.
            Application.LoadLevel(2);            
        }

        if (updater > 0.25f)
        {
            keyPress = false;
        }
        else
        {
            updater += Time.deltaTime;
        }

        // Once the intro animation stops, the start camera is hidden, and the sledge camera,
        // snowfall, HUD, deer physics and guide arrow are all switched on in the same frame.
        if (starting && !startCam.animation.isPlaying)
        {
            startCam.transform.GetChild(0).transform.Translate(0, 0, 1000);
            startCam.SetActiveRecursively(false);
            GameObject.Find("Sledge Camera").camera.enabled = true;
            GameObject.Find("SnowFall").particleEmitter.emit = true;
            GameObject.Find("IngameScreen").GetComponent<IngameHud>().Show();
            GameObject.Find("IngameScreen").GetComponent<IngameHud>().giftCounter.setGifts(0);
            Hint.showHint(HintType.useArrows);

            starting = false;
            deers.enabled = true;
            deers.SetParticlesEnabled(true);
            deers.rigidbody.isKinematic = false;

            GameObject.Find("Magic_Arrow").GetComponent<GPS>().enabled = true;

        }
        
        if (isRunning)
        {
            if (isFaithBarActived)
            {
                faithStuff.barValue = tmpFaith / maxFaith;
                faith -= faithDecrease * Time.deltaTime;
                // The hint fires on every frame in which faith's whole part is a multiple of 5
                // below 20, for example between 15.0 and 16.0 but not at 14.9.
                if ((faith < 20) && (((int)faith) % 5 == 0))
                {
                    Hint.showHint(HintType.hurry);
                }
                if (faith < 0)
                {
                    faith = 0;
                    endGame();
                    // Returning here skips the bonus timers on the frame the game ends.
                    return;
                }
                else if (faith > maxFaith)
                {
                    faith = maxFaith;
                }

                // Only rises are animated; faith jumping from 40 to 50 makes the bar climb over
                // about one second.
                if (tmpFaith < faith)
                {
                    tmpFaith += Mathf.Sign(faith - tmpFaith) * 10f * Time.deltaTime;
                }
                else
                {
                    tmpFaith = faith;
                }

            }

            if (isCookieEnabled)
            {
                cookieBonusTime -= Time.deltaTime;
                // The bars show remaining time out of 30 seconds, so 15 seconds left gives 0.5.
                powerups.cake.barValue = cookieBonusTime / 30f;
                if (cookieBonusTime < 0)
                {
                    disableCookieBonus();
                }

            }
            if (isCarrotEnabled)
            {
                carrotBonusTime -= Time.deltaTime;
                powerups.carrot.barValue = carrotBonusTime / 30f;
                if (carrotBonusTime < 0)
                {
                    disableCarrotBonus();
                }
            }
            if (isHorseshoeEnabled)
            {
                horseshoeBonusTime -= Time.deltaTime;
                powerups.horseshoe.barValue = horseshoeBonusTime / 30f;
                if (horseshoeBonusTime < 0)
                {
                    disableHorseshoeBonus();
                }
            }
        }

        /*** ezek készítéshez kellenek **/
        if (Input.GetKeyUp(KeyCode.M))
        {

            // Each M press alternates between credits music and general music.
            m = m % numM;
            if (m == 0)
            {
                SoundManager.Instance.SetMusicMode(MusicModes.Credits);
                m++;
            }

            else if (m == 1)
            {
                SoundManager.Instance.SetMusicMode(MusicModes.General);
                m++;
            }

        }
    }

    public void enableCookieBonus()
    {
        // A repeated pickup restarts the 30 second timer; the icon is shown only on the first
        // enable.
        Instance.cookieBonusTime = 30;
        scoreMultiplier = 2;
        Hint.showHint(HintType.doubleScore);
        if (!isCookieEnabled)
            powerups.setPowerupVisibility(ePowerups.cake, true);
        isCookieEnabled = true;
    }

    public void disableCookieBonus()
    {
        // Returns the score multiplier from 2 to 1 and hides the cake icon.
        scoreMultiplier = 1;
        powerups.setPowerupVisibility(ePowerups.cake, false);
        isCookieEnabled = false;
    }

    public void enableCarrotBonus()
    {
        Instance.carrotBonusTime = 30;
        deers.AddExtraSpeed();
        Hint.showHint(HintType.fasterSledge);
        if (!isCarrotEnabled)
            powerups.setPowerupVisibility(ePowerups.carrot, true);
        isCarrotEnabled = true;
    }

    public void disableCarrotBonus()
    {
        deers.RemoveExtraSpeed();
        powerups.setPowerupVisibility(ePowerups.carrot, false);
        isCarrotEnabled = false;
    }

    public void enableHorseshoeBonus()
    {
        Instance.horseshoeBonusTime = 30;
        deers.AddExtraGrip();
        Hint.showHint(HintType.betterHandling);
        if (!isHorseshoeEnabled)
            powerups.setPowerupVisibility(ePowerups.horseshoe, true);
        isHorseshoeEnabled = true;
    }

    public void disableHorseshoeBonus()
    {
        deers.RemoveExtraGrip();
        powerups.setPowerupVisibility(ePowerups.horseshoe, false);
        isHorseshoeEnabled = false;
    }


    /// <summary>
    /// Order matters: Base, FaithStuff and Powerups are looked up first, and resetSanta sets deers,
    /// which the end of this method keeps disabled and kinematic until the intro finishes.
    /// </summary>
    public void resetGame()
    {
        _Base = GameObject.Find("Base").GetComponent<Base>();
        GiftProvider.init();
        faithStuff = GameObject.Find("FaithStuff").GetComponent<FaithStuff>();
        powerups = GameObject.Find("Powerups").GetComponent<Powerups>();

        GameObject.Find("Sledge Camera").GetComponent<AudioListener>().enabled = true;
        GameObject.Find("Magic_Arrow").GetComponent<GPS>().enabled = false;

        resetPickups();
        resetChimneys();
        resetSanta();

        numCollectedGifts = 0;

        // Faith and its displayed value both start at half, 50 of 100.
        faith = maxFaith / 2;
        tmpFaith = maxFaith / 2;
        score = 0;
        scoreMultiplier = 1;
        isRunning = true;

        cookieBonusTime = 0;
        isCookieEnabled = false;
        horseshoeBonusTime = 0f;
        isHorseshoeEnabled = false;
        carrotBonusTime = 0;
        isCarrotEnabled = false;
        numDeliveredGifts = 0;

        isFaithBarActived = false;
        faithStuff.barValue = 0.5f;

        starting = true;
        GameObject.Find("Sledge Camera").camera.enabled = false;
        GameObject.Find("SnowFall").particleEmitter.emit = false;

        startCam = GameObject.Find("Start Camera");
        startCam.active = true;


        // Range excludes 4, so one of startcam1 to startcam3 plays.
        int r = UnityEngine.Random.Range(1, 4);
        startCam.animation.Play("startcam" + r);
        GameObject.Find("IngameScreen").GetComponent<IngameHud>().Hide();
        deers.enabled = false;
        deers.rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Linear search; unfilled slots hold -1, which never matches a real point index.
    /// </summary>
    private bool contains(int a, int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == a)
                return true;
        }
        return false;
    }
    private void resetPickups()
    {
        // The first call creates the lists; later calls destroy the previous round's pickups,
        // gifts included, since every gift is also in pickups.
        if (pickups == null)
        {
            pickups = new List<GameObject>();
            gifts = new List<GameObject>();
        }
        else
        {
            foreach (GameObject g in pickups)
            {
                GameObject.Destroy(g);
            }
            gifts.Clear();
            pickups.Clear();
        }


        GameObject giftsParent = GameObject.Find("Gift_points");
        int numPoints = giftsParent.transform.childCount;
        int numGiftPoints = 0;
        for (int i = 0; i < numPoints; i++)
        {
            // Only children whose names start with gp count as points. Spawned objects start with
            // Z and never count. Points are fetched with GetChild from index 0, so the gp children
            // must come first.
            if (giftsParent.transform.GetChild(i).name.Substring(0, 2).Equals("gp"))
            {
                numGiftPoints++;
            }
        }
        int[] bonus = new int[Ingamelogic.MAX_BONUSES];
        for (int i = 0; i < Ingamelogic.MAX_BONUSES; i++)
            bonus[i] = -1;

        for (int i = 0; i < Ingamelogic.MAX_BONUSES; i++)
        {
            int bonusPos;

            // Redraws until it gets an index not yet taken; 126 and 127 are kept free of bonuses
            // because gifts always use them.
            do
            {
                bonusPos = UnityEngine.Random.Range(0, numGiftPoints);
            }
            while (contains(bonusPos, bonus) || bonusPos == 126 || bonusPos == 127);

            bonus[i] = bonusPos;
        }

        int[] chosengift = new int[Ingamelogic.MAX_GIFTS];
        for (int i = 0; i < Ingamelogic.MAX_GIFTS; i++) chosengift[i] = -1;

        // The first two gifts always go to points 126 and 127; the other 68 avoid bonus points and
        // each other.
        chosengift[0] = 126;
        chosengift[1] = 127;

        for (int i = 2; i < Ingamelogic.MAX_GIFTS; i++)
        {
            int giftPos;

            //nem randomosra teszem bele
            do
            {
                giftPos = UnityEngine.Random.Range(0, numGiftPoints);
            }
            while (contains(giftPos, bonus) || contains(giftPos, chosengift));

            chosengift[i] = giftPos;
        }



        /** spawn gifts and bonuses **/
        for (int i = 0; i < Ingamelogic.MAX_GIFTS; i++)
        {
            GameObject gp = (GameObject)GameObject.Instantiate(Resources.Load("_gift_placed"));
            gp.name = "ZGift" + i;
            gp.transform.position = giftsParent.transform.GetChild(chosengift[i]).position;
            gp.transform.rotation = giftsParent.transform.GetChild(chosengift[i]).rotation;
            gp.transform.parent = giftsParent.transform;
            gifts.Add(gp);
            pickups.Add(gp);

        }
        for (int i = 0; i < Ingamelogic.MAX_BONUSES; i++)
        {
            // Range(0, 3) yields 0, 1 or 2, giving even odds of a cookie, carrot or horseshoe,
            // each turned 270 degrees about x.
            int type = UnityEngine.Random.Range(0, 3);
            switch (type)
            {
                case 0:
                    {
                        GameObject a = (GameObject)GameObject.Instantiate(Resources.Load("_cookie"));
                        a.name = "ZCookie" + i;
                        a.transform.position = giftsParent.transform.GetChild(bonus[i]).position;
                        a.transform.rotation = giftsParent.transform.GetChild(bonus[i]).rotation;
                        a.transform.Rotate(Vector3.right, 270);
                        a.transform.parent = giftsParent.transform;
                        pickups.Add(a);
                        break;
                    }
                case 1:
                    {
                        GameObject a = (GameObject)GameObject.Instantiate(Resources.Load("_carrot"));
                        a.name = "ZCarrot" + i;
                        a.transform.position = giftsParent.transform.GetChild(bonus[i]).position;
                        a.transform.rotation = giftsParent.transform.GetChild(bonus[i]).rotation;
                        a.transform.Rotate(Vector3.right, 270);
                        a.transform.parent = giftsParent.transform;
                        pickups.Add(a);
                        break;
                    }
                case 2:
                    {
                        GameObject a = (GameObject)GameObject.Instantiate(Resources.Load("_horseshoe"));
                        a.name = "ZHorseshoe" + i;
                        a.transform.position = giftsParent.transform.GetChild(bonus[i]).position;
                        a.transform.rotation = giftsParent.transform.GetChild(bonus[i]).rotation;
                        a.transform.Rotate(Vector3.right, 270);
                        a.transform.parent = giftsParent.transform;
                        pickups.Add(a);
                        break;
                    }
            }

        }

        // Called only after all gift objects exist.
        Gift.staticInit();
        
    }
    private void resetChimneys()
    {

        if (chimneys == null)
        {
            chimneys = new List<GameObject>();
        }

        else
        {
            foreach (GameObject g in chimneys)
            {
                GameObject.Destroy(g);
            }
            chimneys.Clear();
        }

        GameObject chimneyParents = GameObject.Find("Chimney_points");
        int numPoints = chimneyParents.transform.childCount;
        int numChimneys = 0;
        for (int i = 0; i < numPoints; i++)
        {
            // Counts the points named cp and spawns one chimney per point, starting from index 0.
            if (chimneyParents.transform.GetChild(i).name.Substring(0, 2).Equals("cp"))
            {
                numChimneys++;
            }
        }

        for (int i = 0; i < numChimneys; i++)
        {
            GameObject g = (GameObject)GameObject.Instantiate(Resources.Load("_chimney"));
            g.name = "ZChimney" + i;
            g.transform.position = chimneyParents.transform.GetChild(i).position;
            g.transform.rotation = chimneyParents.transform.GetChild(i).rotation;
            g.transform.parent = chimneyParents.transform;
            g.GetComponent<Chimney>().setActived(false);
            chimneys.Add(g);
        }

        // Exactly one chimney starts active, picked uniformly at random.
        activeChimney = chimneys[UnityEngine.Random.Range(0, chimneys.Count)];
        activeChimney.GetComponent<Chimney>().setActived(true);
    }
    private void resetSanta()
    {
        if (santa == null)
        {
            santa = GameObject.Find("Szanko");
        }

        deers = GameObject.Find("Szarvasok").GetComponent<DeerControl>();

        santaTriggerCollider = GameObject.Find("BigColliderCapsule").collider;
    }
    private void destroyGifts()
    {
        GameObject giftsParent = GameObject.Find("Gift_points");
        int numPoints = giftsParent.transform.childCount;
        // Walks from the last child down to just above the middle; with 10 children that is
        // indices 9 to 6.
        for (int i = numPoints - 1; i > numPoints / 2; i--)
        {
            GameObject gp = (GameObject)GameObject.Instantiate(Resources.Load("_gift_placed"));
            gp.name = "ZGift" + i;
            gp.transform.position = giftsParent.transform.GetChild(i).position;
            gp.transform.rotation = giftsParent.transform.GetChild(i).rotation;
            gp.transform.parent = giftsParent.transform;
            gifts.Add(gp);
        }

    }
    public void endGame()
    {
        Chimney.isInsideActived = false;

        // Syncs the displayed faith so the bar shows the final value.
        tmpFaith = faith;
        faithStuff.barValue = tmpFaith / maxFaith;

        // Range excludes 4, so one of the four end tracks is chosen.
        int music = UnityEngine.Random.Range(0, 4);
        switch (music)
        {
            case 0:
                SoundManager.Instance.SetMusicMode(MusicModes.end1);
                break;
            case 1:
                SoundManager.Instance.SetMusicMode(MusicModes.end2);
                break;
            case 2:
                SoundManager.Instance.SetMusicMode(MusicModes.end3);
                break;
            case 3:
                SoundManager.Instance.SetMusicMode(MusicModes.end4);
                break;
        }

        GameObject.Find("Base").GetComponent<Base>().endGame();
        isRunning = false;
    }
    public void switchChimney()
    {
        activeChimney.GetComponent<Chimney>().setActived(false);
        // The used chimney leaves the list, so each chimney is activated at most once per round.
        chimneys.Remove(activeChimney);

        List<GameObject> chimneyDists = new List<GameObject>();
        foreach (GameObject g in chimneys)
        {
            // Prefers chimneys more than 50 units from the deer and otherwise takes any remaining
            // one; when none remain, activeChimney keeps pointing at the removed, inactive
            // chimney.
            if (Vector3.Distance(g.transform.position, deers.transform.position) > 50)
            {
                chimneyDists.Add(g);
            }
        }
        if (chimneyDists.Count > 0)
        {
            activeChimney = chimneyDists[UnityEngine.Random.Range(0, chimneyDists.Count)];
            activeChimney.GetComponent<Chimney>().setActived(true);
        }
        else if (chimneys.Count > 0)
        {
            activeChimney = chimneys[UnityEngine.Random.Range(0, chimneys.Count)];
            activeChimney.GetComponent<Chimney>().setActived(true);
        }
    }



    /// <summary>
    /// nem az idővonal szerint kitett ajándévkhoz rendeli hozzá a mikulást!!!!!!!!!
    /// </summary>
    private GameObject getClosestGift()
    {
        // Linear scan for the gift nearest to santa; any real distance beats the starting value of
        // 1e9.
        GameObject minObj = gifts[0];
        float minDist = 1000000000f;
        foreach (GameObject g in gifts)
        {
            float dist = Vector3.Distance(g.transform.position, santa.transform.position);
            if (dist < minDist)
            {
                minDist = dist;
                minObj = g;
            }
        }
        return minObj;
    }
    private GameObject getActivedChimney()
    {
        return activeChimney;
    }

    public GameObject getActivedPoint()
    {
        // Before the first gift is collected the target is the nearest gift; after that it is the
        // active chimney.
        if (numCollectedGifts < 1)
            return getClosestGift();
        else
            return getActivedChimney();
    }
    public Vector3 getActivedPointPos()
    {
        return getActivedPoint().transform.position;
    }

}
