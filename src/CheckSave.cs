using UnityEngine;

/// <summary>
/// Holds whether a saved game existed at start; MainScene sets it before the play scene loads.
/// </summary>
public class CheckSave : Manager<CheckSave> {
	
	public bool bPossibleSave;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		// Start runs after Awake, so a value set before this object's first frame is overwritten
		// with false.
		bPossibleSave = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCheckSave(bool bSave) {
		bPossibleSave = bSave;
	}

	public bool GetCheckSave() {
		return bPossibleSave;
	}
}
