/*
 * Runs a name-entry dialog that shows the last saved player name and keeps fieldData in step with
 * the text field. On OK or a keyboard commit it passes the name to OnCommit and destroys itself.
 */
using UnityEngine;


public class HsInput : MonoBehaviour
{

    public delegate void dOnCommit(string tf);

    public Btn btn_Ok;

    public UITextField tF_Name;

    public UIButton btn_InputEater;

    public HsInput.dOnCommit OnCommit;

    private int length;
    private string fieldData = string.Empty;
    private bool first = true;
    private void Awake()
    {
        btn_Ok.Init(OnBtn_Ok);

        tF_Name.SetFocusDelegate(OnTf_Focus);
        // Prefills the saved name, or SANTA when none is stored.
        tF_Name.spriteText.Text = PlayerPrefs.GetString("LastPlayerName", "SANTA");
        fieldData = tF_Name.spriteText.Text;
	tF_Name.SetCommitDelegate(new EZKeyboardCommitDelegate(OnTf_Input_Commit));
	tF_Name.SetValueChangedDelegate(new EZValueChangedDelegate(OnTf_Input_ValueChanged));
        // Tints the input-eater button black at 70 percent opacity.
        btn_InputEater.gameObject.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 0.7f);
        
    }
    private void Start()
    {
        OnTf_Focus(tF_Name);

        length = fieldData.Length;
    }

    void Update() {
        // Runs only once: on the first frame the stored text length differs from the one seen in
        // Start, the field is replaced by this frame's typed characters.
        if (first && (length != fieldData.Length))
        {
            fieldData = Input.inputString;
            tF_Name.Text = Input.inputString;
            first = false;
        }
    }
    /// <summary>
    /// Listeners receive the name before the dialog object is destroyed.
    /// </summary>
    private void Commit()
    {
        if (OnCommit != null)
            OnCommit(fieldData);


        Destroy(gameObject);
    }
    private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Commit();
    }
    private void OnBtn_Ok()
    {
        Commit();
    }
    private void OnTf_Focus(UITextField field)
    {
        field.Text = fieldData;
        tF_Name.spriteText.Text = fieldData;
    }
    private void OnTf_Input_Commit(IKeyFocusable field)
    {
        fieldData = field.Content;

        Commit();
    }
    public void OnTf_Input_ValueChanged(IUIObject obj)
    {
        UITextField textField = obj as UITextField;
        fieldData = textField.Content;
    }
}
