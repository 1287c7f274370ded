using UnityEngine;

/// <summary>
/// Empty component for in-app purchases. It has no behaviour yet.
/// </summary>
public class PurchaseMgr : MonoBehaviour {



	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
