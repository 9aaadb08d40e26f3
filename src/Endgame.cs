using UnityEngine;

public class Endgame : MonoBehaviour
{
    public SpriteText lbl_Score;
    public PackedSprite pS_YourScore;
    public PackedSprite pS_PressEnter;

    public void SetScore()
    {
        // Sets the label to the label's own string form, not to a score value.
        lbl_Score.Text = lbl_Score.ToString();
    }

    public void AnimThings()
    {

    }
}
