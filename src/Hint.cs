/*
 * Slides on-screen hint panels in and out. Type 0 hints move vertically between 0 and 170, and
 * showing one hides the other type 0 hints. Type 1 hints move horizontally between 270 and -50 and
 * hide themselves ten seconds after they are shown. Each hint registers itself in a static array
 * in Start, and the static showHint and hideHint look hints up there by HintType value.
 */
using System.Collections;
using UnityEngine;

public class Hint : MonoBehaviour
{
	public int index;//0 left 1 up 2 done
	public int type;//0 nem permanent 1 permanent
	private bool isShowing = false;
	
	private static Hint[] hints = new Hint[5];
	private static Hint[] pHints = new Hint[3];
	
	public Hint ()
	{
	}
	
	void Start ()
	{
		// Outside the WebPlayer preset, the index 2 hint is removed and a hint with index -1 takes
		// slot 2; on WebPlayer the -1 hint is removed.
		if(GfxSettings.CurrentGfxSettings != eGfxPreset.WebPlayer)//disable 2., permanent tips for mobile
		{
			if(index == 2)
			{
				Destroy(gameObject);
				return;
			} else if(index == -1)
				index = 2;
		} else
		{
			if(index == -1)
			{
				Destroy(gameObject);
				return;
			}
		}
		if(type == 0)
		{
			hints[index] = this;
		} else
		{
			// Type 1 hints use indices 5 to 7, which map to slots 0 to 2 here.
			pHints[index - 5] = this;
		}
	}
	
	private IEnumerator waitAndHide()
	{
		yield return new WaitForSeconds (10.0f);
		hide ();
	}
	
	void Update ()
	{
		if(type == 0)
		{
			if(isShowing)
			{
				if(transform.localPosition.y < 170f)
				{
					// Moves at 500 units per second and clamps to the end position on the frame it
					// passes it.
					transform.Translate(Vector3.up * 500f * Time.deltaTime);
				} else
				{
					transform.localPosition = new Vector3(transform.localPosition.x, 170f, transform.localPosition.z);
				}
			} else
			{
				if(transform.localPosition.y > 0f)
				{
					transform.Translate(Vector3.down * 500f * Time.deltaTime);
				} else
				{
					transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
				}
			}
		} else
		{
			if(isShowing)
			{
				if(transform.localPosition.x > -50f)
				{
					transform.Translate(Vector3.left * 500f * Time.deltaTime);
				} else
				{
					transform.localPosition = new Vector3(-50f, transform.localPosition.y, transform.localPosition.z);
				}
			} else
			{
				if(transform.localPosition.x < 270f)
				{
					transform.Translate(Vector3.right * 500f * Time.deltaTime);
				} else
				{
					transform.localPosition = new Vector3(270f, transform.localPosition.y, transform.localPosition.z);
				}
			}
		}
	}
	
	public static void hideHint(HintType hint)
	{
		pHints[(int)hint - 5].hide();
	}
	
	public static void showHint(HintType hint)
	{
		// HintType values below 5 address type 0 hints; higher values address pHints at value
		// minus 5.
		if((int)hint < 5)
		{
			hints[(int)hint].show();
		} else
		{
			pHints[(int)hint - 5].show();
		}
	}
	
	private void show()
	{
		if(type == 0)
		{
			foreach(Hint hint in hints)
			{
				if(hint != null)
					hint.isShowing = false;
			}
		} else
		{
			// A permanent hint hides 10 s after its latest show.
			StopCoroutine("waitAndHide");
			StartCoroutine("waitAndHide");
		}
		isShowing = true;
	}
	
	private void hide()
	{
		isShowing = false;
	}
}
