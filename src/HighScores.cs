/*
 * Shows the saved high-score table. When the last game's score qualifies, it opens a name-entry
 * popup, and committing the name adds the score, refreshes the lines and resets the score. Once no
 * popup is open, any key leaves the screen, through OnToMenu if a listener is set or otherwise by
 * loading scene 2 with nextScene set to 0.
 */
using UnityEngine;

public class HighScores : MonoBehaviour
{
    public delegate void dOnToMenu(eMenus goTo);

    #region HighScoreData Class

    public class HighScoreData
    {
        private int score;
        private string name = string.Empty;

        public HighScoreData(string _name, int _score)
        {
            this.name = _name;
            this.score = _score;
        }

        public string Name
        {
            get { return name; }
        }
        public int Score
        {
            get { return score; }
        }
    }

    #endregion

    public ScoreLine[] aScoreLines;
    public GameObject pHsInput;
    public dOnToMenu OnToMenu;

    private HiScore hs;
    private bool inputPopup = false;
    private bool canPlay = true;

    /// <summary>
    /// The popup calls this with the entered name. The name is also saved as LastPlayerName, and
    /// clearing inputPopup lets Update accept keys again.
    /// </summary>
    private void commit(string s)
    {
        hs.addToList(s, (int)Ingamelogic.Instance.score);

        fillLines(hs.hiScoresList.ToArray());

        Ingamelogic.Instance.score = 0;

        PlayerPrefs.SetString("LastPlayerName", s);

        inputPopup = false;
    }
	
	void Start()
	{
		hs = new HiScore();

        fillLines(hs.hiScoresList.ToArray());

        if (hs.isQualified((int)Ingamelogic.Instance.score))
            OpenInputPopup(commit);
	}
	
	public void fillLines(HighScoreData[] scores)
	{
        int i = 0;

        // Fills at most as many lines as exist, so surplus scores are dropped and unused lines
        // keep their old text; a null array fills nothing.
        if (scores != null)
            for (; i < scores.Length && i < this.aScoreLines.Length; i++)
            {
                aScoreLines[i].setData(scores[i].Name, scores[i].Score);
            }
	}

    public void OpenInputPopup(HsInput.dOnCommit callback)
    {
        inputPopup = true;
        GameObject go = Instantiate(pHsInput) as GameObject;
        go.transform.parent = this.gameObject.transform;
        go.transform.localPosition = Vector3.zero;

        go.GetComponent<HsInput>().OnCommit = callback;
    }
	
	// Update is called once per frame
	void Update ()
	{
		if(!inputPopup)
			if(Input.anyKeyDown)
            {
                if(OnToMenu != null)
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
