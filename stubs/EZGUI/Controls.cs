// Stand-in for EZ GUI's sprite and control classes (SpriteRoot, AutoSpriteControlBase, UIButton, UIProgressBar, UISlider, UITextField, SpriteText, PackedSprite).
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width, height;
}

public class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	EZInputDelegate inputDelegate;
	EZValueChangedDelegate valueChangedDelegate;

	public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }
	public void SetValueChangedDelegate(EZValueChangedDelegate del) { valueChangedDelegate = del; }

	// Host side: sends one pointer event to this control. Delegates get it by ref, in the order added.
	public virtual void OnInput(POINTER_INFO ptr)
	{
		if (inputDelegate != null)
			inputDelegate(ref ptr);
	}

	protected static float Clamp01(float v) { return v < 0f ? 0f : (v > 1f ? 1f : v); }

	protected void CallValueChanged()
	{
		if (valueChangedDelegate != null)
			valueChangedDelegate(this);
	}
}

public class UIButton : AutoSpriteControlBase
{
}

public class UIProgressBar : AutoSpriteControlBase
{
	[SerializeField] float current;

	public float Value
	{
		get { return current; }
		set { current = Clamp01(value); }
	}
}

public class UISlider : AutoSpriteControlBase
{
	// Kept only as data; this stand-in does not apply it to Value.
	public float defaultValue;
	[SerializeField] float current;

	// Every set calls the value-changed delegate, even when the value does not change.
	public float Value
	{
		get { return current; }
		set
		{
			current = Clamp01(value);
			CallValueChanged();
		}
	}
}

public class SpriteText : MonoBehaviour
{
	[SerializeField] string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}

public class TextureAnim
{
	public string name;
}

public class PackedSprite : SpriteRoot
{
	public TextureAnim[] States = new TextureAnim[0];
	int currentState;

	// Index of the state shown; 0 until SetState picks another.
	public int CurrentState { get { return currentState; } }

	public void SetState(int index)
	{
		if (States == null || index < 0 || index >= States.Length)
			return;
		currentState = index;
	}
}

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public delegate void FocusDelegate(UITextField field);

	public SpriteText spriteText;
	[SerializeField] string text = "";
	FocusDelegate focusDelegate;
	EZKeyboardCommitDelegate commitDelegate;

	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			if (spriteText != null)
				spriteText.Text = text;
			CallValueChanged();
		}
	}

	public string Content { get { return Text; } }

	public void SetFocusDelegate(FocusDelegate del) { focusDelegate = del; }
	public void SetCommitDelegate(EZKeyboardCommitDelegate del) { commitDelegate = del; }

	// PRESS or TAP takes keyboard focus and calls the focus delegate (after the input delegates).
	public override void OnInput(POINTER_INFO ptr)
	{
		base.OnInput(ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIManager.FocusObject = this;
			if (focusDelegate != null)
				focusDelegate(this);
		}
	}

	// Called by UIManager.ProcessKeyboard with this frame's typed text while focused.
	// Return commits and drops focus; characters after it in the same frame are ignored.
	internal void TakeTypedText(string typed)
	{
		foreach (char c in typed)
		{
			if (c == '\n' || c == '\r')
			{
				if (UIManager.FocusObject == (IKeyFocusable)this)
					UIManager.FocusObject = null;
				if (commitDelegate != null)
					commitDelegate(this);
				return;
			}
			if (c == '\b')
			{
				if (text.Length > 0)
					Text = text.Substring(0, text.Length - 1);
			}
			else
				Text = text + c;
		}
	}
}

public class UIManager : MonoBehaviour
{
	static IKeyFocusable focusObject;

	// The focused text field, or null; a destroyed field counts as none.
	public static IKeyFocusable FocusObject
	{
		get
		{
			if (focusObject is UnityEngine.Object o && o == null)
				focusObject = null;
			return focusObject;
		}
		set { focusObject = value; }
	}

	// Called by the engine once a frame, before the scripts' Update: feeds Input.inputString to the focused field.
	public static void ProcessKeyboard()
	{
		UITextField field = FocusObject as UITextField;
		if (field == null)
			return;
		string typed = Input.inputString;
		if (string.IsNullOrEmpty(typed))
			return;
		field.TakeTypedText(typed);
	}
}
