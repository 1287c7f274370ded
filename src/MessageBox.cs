using UnityEngine;

/// <summary>
/// Both methods are empty; the component does nothing at runtime.
/// </summary>
public class MessageBox : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
