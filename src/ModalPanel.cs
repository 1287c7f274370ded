/*
 * Shows a question with up to three buttons and an optional icon. Each Choice overload goes
 * through Open. Open hides any button whose action is null and hides the icon when no sprite is
 * given. A pressed button runs its action and then hides modalPanelObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A question with yes, no and cancel buttons (and an optional icon); each button runs its action
/// and closes the panel.
/// </summary>
public class ModalPanel : MonoBehaviour {

	public Text question;
	public Image iconImage;
	public Button yesButton;
	public Button noButton;
	public Button cancelButton;
	public GameObject modalPanelObject;

	private static ModalPanel modalPanel;

	public static ModalPanel Instance() {
		if(!modalPanel) {
			modalPanel = FindObjectOfType(typeof(ModalPanel)) as ModalPanel;
		}
		return modalPanel;
	}

	public void Choice(string question, UnityAction yesEvent, UnityAction noEvent, UnityAction cancelEvent) {
		Open(question, null, yesEvent, noEvent, cancelEvent);
	}

	public void Choice(string question, Sprite iconImage, UnityAction yesEvent, UnityAction noEvent, UnityAction cancelEvent) {
		Open(question, iconImage, yesEvent, noEvent, cancelEvent);
	}

	/// <summary>
	/// Without a cancel action, the cancel button is hidden.
	/// </summary>
	public void Choice(string question, UnityAction yesEvent, UnityAction noEvent) {
		Open(question, null, yesEvent, noEvent, null);
	}

	void Open(string text, Sprite icon, UnityAction yesEvent, UnityAction noEvent, UnityAction cancelEvent) {
		modalPanelObject.SetActive(true);
		question.text = text;
		iconImage.sprite = icon;
		iconImage.gameObject.SetActive(icon != null);
		SetButton(yesButton, yesEvent);
		SetButton(noButton, noEvent);
		SetButton(cancelButton, cancelEvent);
	}

	void SetButton(Button button, UnityAction action) {
		// Listeners added for the previous question are cleared, so a reused button never runs an
		// old action. Listeners set in the Inspector are not affected.
		button.onClick.RemoveAllListeners();
		if(action != null) {
			button.onClick.AddListener(action);
			// ClosePanel is added after the action, so the action runs before the panel hides.
			button.onClick.AddListener(ClosePanel);
		}
		button.gameObject.SetActive(action != null);
	}

	void ClosePanel() {
		modalPanelObject.SetActive(false);
	}
}
