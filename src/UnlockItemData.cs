/*
 * Holds an unlock entry's name, message and code, and shows them in its Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockItemData : MonoBehaviour {

	[HideInInspector]
	public string  unlockName = string.Empty;
	[HideInInspector]
	public string  unlockMsg = string.Empty;
	[HideInInspector]
	public int imgcode;
	public Text textName;
	public Text textDesc;
	public GameObject img;
	public int code;
	
	/// <summary>
	/// Also copies imgcode into code.
	/// </summary>
	public void DispRoomData()
	{
		textName.text = unlockName;
		textDesc.text = unlockMsg;
		code = imgcode;
	}
}
