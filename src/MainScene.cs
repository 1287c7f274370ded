using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start screen: keeps prompting for Play Games login and decides whether this is a fresh start or
/// a continued game.
/// </summary>
public class MainScene : MonoBehaviour {

	// LOBBY에서는 처음에 시작 버튼 처리와 필요에 따라 구글싸인인 처리를 하는 클래스
	
	public Button StartBtn;		// 게임 액션 버튼
	public GameObject LoginMsg;	// 로그인 메시지 할 객체
	public Button GoogleBtn;	// 구글로 로그인, 취소 버튼
	public Button FacebookBtn;	// 페이스북으로 로그인, 취소 버튼
    public Button GuestBtn;     // 게스트로 로그인
    public GameObject Loadingpage;
	// Use this for initialization
	void Start () {
        StartBtn.gameObject.SetActive (true);
		GoogleBtn.gameObject.SetActive (false);
		FacebookBtn.gameObject.SetActive (false);
        GuestBtn.gameObject.SetActive(false);
		// GPGS 초기화
		Manager<GPGSMgr>.GetInstance().InitializeGPGS();
    }
	
	// Update is called once per frame
	void Update () {
		// Runs every frame; the active checks stop the text and state being set again once shown.
		if(!Manager<GPGSMgr>.GetInstance().IsLogin()) {
			// 로그인을 유도하는 모습을 보여준다.
			if(!LoginMsg.gameObject.active) {
				LoginMsg.gameObject.GetComponent<Text>().text = Manager<StringMgr>.GetInstance().GetString(245);
				LoginMsg.gameObject.SetActive(true);
			}
		}
		else {
			// 만약 시작버튼이 비활성화 되어 있으면 활성화 해준다.
			if(!StartBtn.gameObject.active) {
				StartBtn.gameObject.SetActive(true);
			}			
		}
	}

	public void Init() {
		
	}

	/// <summary>
	/// Login is only requested, not awaited; loading begins right away whether or not login
	/// succeeds.
	/// </summary>
	public void ClickStart() {
        GetComponent<AudioSource>().Play();

        Manager<GPGSMgr>.GetInstance().LoginGPGS();
        Debug.LogWarning("log in ok 1");


		// 최초시작인지 아닌지 확인
		string path = Application.persistentDataPath + "/Save/" + "Texture" + "0" + ".txt";
		string path2 = Application.persistentDataPath + "/Save/" + "Texture" + "1" + ".txt";

		System.IO.FileInfo texfi1 = new System.IO.FileInfo(path);
		System.IO.FileInfo texfi2 = new System.IO.FileInfo(path2);

		// Both texture save files must exist to count as a continued game. If only one exists, the
		// game starts fresh.
		if(texfi1 .Exists && texfi2.Exists) {
			// 최초 시작이 아니면 
			Manager<CheckSave>.GetInstance().SetCheckSave(true);
			Loadingpage.GetComponent<LoadingPage>().ShowLoading();
            Debug.LogWarning("log in ok 2");

        }
		else {
			// 최초 시작이면 
			Manager<CheckSave>.GetInstance().SetCheckSave(false);
			StartBtn.gameObject.SetActive(false);
			Loadingpage.GetComponent<LoadingPage>().ShowLoading();
            Debug.LogWarning("log in ok 3");

        }
	}

	/// <summary>
	/// The same button toggles: it logs in when logged out and logs out when logged in.
	/// </summary>
	public void GoogleLoginClick()
    {
		if(!Manager<GPGSMgr>.GetInstance().bLogin) {
            Manager<GPGSMgr>.GetInstance().LoginGPGS();
		}
		else {
            Manager<GPGSMgr>.GetInstance().LogoutGPGS();
		}
	}

	public void FacebookLoginClick()
    {
        Loadingpage.GetComponent<LoadingPage>().ShowLoading();
	}

    public void GuestLoginClick()
    {
        Loadingpage.GetComponent<LoadingPage>().ShowLoading();

    }
}
