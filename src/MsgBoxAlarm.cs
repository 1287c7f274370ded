using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Queues message boxes, each a hidden copy of the template, and shows one at a time in the UI.
/// </summary>
public class MsgBoxAlarm : Manager<MsgBoxAlarm> {

	public GameObject MsgBox;
	public GameObject UI;
	public GameObject Happy;
	GameObject shownBox;
	 
	public GameObject PivotObj;
	Vector3 tmpvec = new Vector3(0.0f, -380.0f, 0.0f);


	/// <summary>
	/// Static, so it outlives scenes. It is a stack, so the newest request is shown first.
	/// </summary>
	public static Stack<GameObject> MsgStack = new Stack<GameObject>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// A new box appears only after the previous clone is destroyed, which makes shownBox null
		// again.
		if(shownBox == null && MsgStack.Count != 0) {
			shownBox = MsgStack.Pop();
			shownBox.transform.SetParent(UI.transform);
			shownBox.gameObject.SetActive(true);

			Vector2 anchor = new Vector2();
			Vector3 scale = new Vector3();

			anchor.Set(0.5f, 0.5f);
			shownBox.GetComponent<RectTransform> ().anchorMax = anchor;
			shownBox.GetComponent<RectTransform> ().anchorMin = anchor;
			shownBox.GetComponent<RectTransform> ().pivot = anchor;			
			scale.Set(1, 1, 1);

			// The clone is centred on the UI root and its scale reset to 1, since reparenting can
			// change scale.
			shownBox.GetComponent<RectTransform>().position = UI.transform.position;
			shownBox.GetComponent<RectTransform> ().localScale = scale;
		}
		else {
			return;
		}
    }

    /// <summary>
    /// Empty button texts fall back to string 92 for Yes and OK and string 3 for No.
    /// </summary>
    public void PushAlarm(int code, string msg, int type, string yestext = "", string oktext = "", string notext = "")
    {
        if (yestext == string.Empty)
        {
            yestext = Manager<StringMgr>.GetInstance().GetString(92);
        }

        if (oktext == string.Empty)
        {
            oktext = Manager<StringMgr>.GetInstance().GetString(92);
        }

        if (notext == string.Empty)
        {
            notext = Manager<StringMgr>.GetInstance().GetString(3);
        }

        // Each entry is its own hidden copy of the template, so a later push leaves earlier ones as set.
        GameObject box = Instantiate(MsgBox);
        box.SetActive(false);
        box.GetComponent<MsgBox>().SetMsg(code, msg, type, yestext, oktext, notext);
        MsgStack.Push(box);
    }

    public void PushAlarm(int code, string msg, int type, int param1 = 0, int param2 = 0, int param3 = 0, string yestext = "", string oktext = "", string notext = "") {
		if(yestext == string.Empty) {
			yestext = Manager<StringMgr>.GetInstance().GetString(92);
		}

		if(oktext == string.Empty) {
			oktext = Manager<StringMgr>.GetInstance().GetString(92);
		}

		if(notext == string.Empty) {
			notext = Manager<StringMgr>.GetInstance().GetString(3);
		}

		GameObject box = Instantiate(MsgBox);
		box.SetActive(false);
		box.GetComponent<MsgBox>().SetMegParam(param1, param2, param3);
		box.GetComponent<MsgBox>().SetMsg(code, msg, type, yestext, oktext, notext);
		MsgStack.Push(box);
	}
}
