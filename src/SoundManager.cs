/*
 * Gives lazy global access to a MusicPlayer: the first Instance read instantiates the MusicPlayer
 * resource prefab and caches its component for later reads.
 */
using UnityEngine;



public class SoundManager
{

    private static MusicPlayer instance;
    public static MusicPlayer Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Instantiate(Resources.Load("MusicPlayer")) as GameObject;
                instance = go.GetComponent<MusicPlayer>();
                return instance;
            }
            else
                return instance;
        }
        private set
        {
            instance = value;
        }
    }
}
