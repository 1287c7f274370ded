/*
 * Test front end for ModalPanel. Its public methods open choice dialogs whose handlers post text
 * through DisplayManager, and TextMsg can first pause the game through TimeMgr, as can PopMsg when
 * bStop is set.
 */
using UnityEngine;

public class TestModalWindow : Manager<TestModalWindow> {

	public Sprite icon;
	public Transform spawnPoint;
	public GameObject thingToSpawn;
	ModalPanel modalPanel;
	DisplayManager displayManager;

	/// <summary>
	/// Both panel references are fetched here, so every dialog method depends on Start having run
	/// first.
	/// </summary>
	void Start () {
		// get the modal panel instance
		modalPanel = ModalPanel.Instance();
		displayManager = DisplayManager.Instance ();
	}

	public void TextYNC(){
		
		modalPanel.Choice ("Do you wanna MORE GOLD?\nShut Up and Watch AD!", TestYesFunction, TestNoFunction, TestCancelFunction);


	}

	public void TextYNCIMG(){

		modalPanel.Choice ("Do you wanna MORE GOLD?\nShut Up and Watch AD!", icon, TestYesFunction, TestNoFunction, TestCancelFunction);

	}

	public void TextMsg(){

		Manager<TimeMgr> .GetInstance ().SetPause (true);

		modalPanel.Choice ("Do you wanna MORE GOLD?\nShut Up and Watch AD!", () => { InstantiateObject (thingToSpawn); }, TestYesFunction);
	}

	void TestYesFunction(){
        displayManager.DisplayMessage("TestYesFunction!!!!");
	}
	void TestNoFunction(){
        displayManager.DisplayMessage("TestNoFunction!!!!");
    }

	void TestCancelFunction(){

		displayManager.DisplayMessage("TestCancelFunction!!!!");
	}

	void TestOKFunction(){


	}

	public void PopMsg(bool bStop, string inputMsg){

		if (bStop) {
			Manager<TimeMgr> .GetInstance ().SetPause (true);
		}
		// The first action only posts a message and TestOKFunction is empty, so neither handler
		// itself resumes time after a pause.
		modalPanel.Choice (inputMsg, () => { InstantiateObject (thingToSpawn); }, TestOKFunction);
	}


	void InstantiateObject (GameObject thingToInstantiate)
	{
		displayManager.DisplayMessage("hi hi !!");

	}
}
