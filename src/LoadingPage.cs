using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows the loading screen and holds the async scene load until at least half a second after
/// progress reaches 0.9.
/// </summary>
public class LoadingPage : MonoBehaviour {

	public Image SliderBar;		// Activate될 때 애니메이션을 시행할 슬라이더
	public GameObject LoadingBG;	// Load화면 배경
	public GameObject LoadingBG_2;	// Load화면 배경

	private bool IsDone;		// loading이 끝났는지
	private float fTime;		// loading화면이 시작되었던 시간
	
	private AsyncOperation async_operation;

	public Text Loadingtext;
	private float tooltime;
	private int tipStringId;
    private bool bStart;
	// Use this for initialization
	void Start () {	
		// Random.Range with ints excludes the upper bound, so tip string ids run 501 to 519.
		tipStringId = Random.Range(501, 520);
	}

	void Awake () {
        
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Until ShowLoading runs, async_operation is null, so Update must not touch it.
        if (!bStart)
        {
            return;
        }

        SliderBar.fillAmount = async_operation.progress;
        Loadingtext.text = Manager<StringMgr>.GetInstance().GetString(tipStringId);

        // With allowSceneActivation false Unity stops progress at 0.9, so the scene waits for this
        // delay.
        if (async_operation.progress >= 0.9f)
        {
            fTime +=Time.deltaTime;
            
            if (fTime >= 0.5f)
            {
                // Cleared first so activation is requested only once.
                bStart = false;

                async_operation.allowSceneActivation = true;

                
            }
        }
    }

	public void ShowLoading() {
		bStart = true;
		LoadingBG.gameObject.SetActive(true);
		LoadingBG_2.gameObject.SetActive(true);
		SliderBar.gameObject.SetActive(true);

		tipStringId = Random.Range(501, 520);

		StartCoroutine(StartLoad("ScPlay"));
	}

	public IEnumerator StartLoad(string strSceneName) {
        
	
        async_operation = Application.LoadLevelAsync(strSceneName);
        async_operation.allowSceneActivation = false;
        yield return true;
	}
}
