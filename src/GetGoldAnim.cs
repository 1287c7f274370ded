using UnityEngine;

/// <summary>
/// The icon that floats up from a facility when a visitor pays; the spawner destroys it.
/// </summary>
public class GetGoldAnim : MonoBehaviour {

	public GameObject[] Icon;	// 0 gold, 1 exp, 2 clean
	public float speed = 1.0f;
	bool bPlay;

	public void SetIconPlay(int type) {
		for(int i = 0; i < Icon.Length; i++) {
			Icon[i].SetActive(i == type);
		}
		bPlay = true;
	}

	void Update() {
		if(bPlay) {
			transform.Translate(Vector3.up * speed * Time.deltaTime);
		}
	}
}
