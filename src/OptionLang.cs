/*
 * Switches on the language toggle at the given position in Lang.
 */
using UnityEngine;

public class OptionLang : MonoBehaviour {

	public GameObject[] Lang;

	public void SetLangIndex(int index) {
		Lang[index].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
	}
}
