using UnityEngine;

public class Endgame : MonoBehaviour
{
    public SpriteText lbl_Score;
    public PackedSprite pS_YourScore;
    public PackedSprite pS_PressEnter;

    public void SetScore()
    {
        // The score of the run, cut to a whole number as the high scores store it.
        lbl_Score.Text = ((int)Ingamelogic.Instance.score).ToString();
    }

    public void AnimThings()
    {
        pS_YourScore.animation.Play();
        pS_PressEnter.animation.Play();
    }
}
