using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One modal box. MsgBoxType chooses the Yes action and Param1..3 carry its arguments.
/// </summary>
public class MsgBox : MonoBehaviour {

	public Text Textmsg;	// Alarm으로 전달될 메세지

	public Button Yesbtn;	// 타입에 따른 여러 행동을 하기 위한 버튼 참조
	public Button Nobtn;	// 타입에 따른 여러 행동을 하기 위한 버튼 참조
	public Button OKbtn;	// 타입에 따른 여러 행동을 하기 위한 버튼 참조

	public Text YesText;
	public Text NoText;
	public Text OKText;
	
	public int MsgBoxType;	// MsgBox 타입 : Yes 버튼을 눌렀을 때의 행동 구분
	public GameObject CashShop;

	public int Param1;
	public int Param2;
	public int Param3;

	public GameObject Bggg;//만든 이유 상점이 Ui 활성화 때문에 꺼지지 않는 문제 발생.

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Each box counts once in UICount, so every path out must pass through here exactly once. Case
	/// 10000 quits and never gets here.
	/// </summary>
	public void CloseMsg() {
		Manager<MenuInfo>.GetInstance().UICount --;
        // 소모됨
        Bggg.gameObject.SetActive(false);
        Destroy (gameObject);
	}

	public void ClickYesBtn() {
        Bggg.gameObject.SetActive(false);
		switch(MsgBoxType) {
		case 0:
            CloseMsg();
			break;
		case 1:
			// 캐쉬 상점으로 연결
            CashShop.gameObject.SetActive (true);
			Manager<MenuInfo>.GetInstance().UICount ++;
			CloseMsg();
			break;
		case 2:
            CashShop.gameObject.SetActive (true);
			Manager<MenuInfo>.GetInstance().UICount ++;
			CloseMsg();	
			break;
		case 3:
			// Param1 0 means no building, so the box just closes.
			if(Param1 != 0) {
				if(Manager<UserInfo>.GetInstance().Gold < Param3) {
					CloseMsg();
					return;
				}
				Manager<CubeManager>.GetInstance().DelBuilding(Param1, Param2, Param3, 0, 0,0);

				GameObject gm = GameObject.FindGameObjectWithTag("INFOMENU");
				gm.GetComponent<InfoMenu>().ClickClose();
				CloseMsg();
			}
			else {
				CloseMsg();
			}
			break;
		case 4:
			if(Param1 != 0) {
				// The gold check is Param3 * 10, e.g. Param3 5 needs 50 gold, matching the amount
				// passed to DelBuilding.
				if(Manager<UserInfo>.GetInstance().Gold < Param3 * 10) {
					CloseMsg();
					return;
				}
				Manager<CubeManager>.GetInstance().DelBuilding(Param1, Param2, 0, Param3, Param3*10, 0);
				GameObject gm = GameObject.FindGameObjectWithTag("INFOMENU");
				gm.GetComponent<InfoMenu>().ClickClose();
				CloseMsg();			
			}
			else {
				CloseMsg();
			}
			break;
		case 5:
			Manager<ExpansionMenu>.GetInstance().CashBuy();
			Manager<DataMgr>.GetInstance().SaveUserState();
			CloseMsg();
			break;
		case 6:
			Manager<ExpansionMenu>.GetInstance().GoldBuy();
			Manager<DataMgr>.GetInstance().SaveUserState();
			CloseMsg();
			break;
		case 9999:
			// The reward is granted only while BB is 0; the saved flag keeps it from being paid
			// again.
			if(Manager<UserInfo>.GetInstance().BB == 0) {
				Manager<DataMgr>.GetInstance().SaveByuljum(1);
				Manager<UserInfo>.GetInstance().GetCash(10);
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalneVo.BuildingTime");
			}

			CloseMsg();
			break;
		case 10000:
			Application.Quit();
			break;
		default:
			CloseMsg();
		break;
		}
	}

	public void SetMegParam(int param1, int param2, int param3) {
		Param1 = param1;
		Param2 = param2;
		Param3 = param3;
	}

	/// <summary>
	/// Sets up the box before it is queued. UICount rises here, at queue time, not when the box
	/// appears.
	/// </summary>
	public void SetMsg(int msgtype, string msg, int type, string yestext, string oktext, string notext) {
		Textmsg.text = msg;
		MsgBoxType = msgtype;
		Manager<MenuInfo>.GetInstance().UICount ++;

		YesText.text = yestext;
		OKText.text = oktext;
		NoText.text = notext;

		Bggg.gameObject.SetActive(true);

		// The back-key flag is set only once the tutorial step is past the tutorial data count.
		if (Manager<TutorialMgr>.GetInstance ().nTutorialStep <= Manager<TutorialMgr>.GetInstance ().GetTutorialDataCount ()) {
			
		} else {
			Manager<BackKeyMgr>.GetInstance ().bShowMsg = true;
		}

		// Type 0 shows OK only; types 1 and 2 show Yes and No. Any other type leaves the buttons
		// as they were.
		switch(type) {
		case 0:// 인포용
			Yesbtn.gameObject.SetActive(false);
            Nobtn.gameObject.SetActive (false);
			OKbtn.gameObject.SetActive(true);
			break;
		case 1:// 예아니오용
				Yesbtn.gameObject.SetActive(true);
                Nobtn.gameObject.SetActive (true);
				OKbtn.gameObject.SetActive(false);
			break;
		case 2:// 예아니오 종료용
			Yesbtn.gameObject.SetActive(true);
            Nobtn.gameObject.SetActive (true);
			OKbtn.gameObject.SetActive(false);
			break;	
		}
	}
}
