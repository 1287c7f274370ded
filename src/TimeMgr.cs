/*
 * Runs the game clock and the daily events tied to it. Each Update, unless bTimePause is set, adds
 * eight game minutes per real second to DeltaTime, splits the total into calendar fields through
 * FromTimeString, and eases the screen tint and light through UpdateWorldSunSet. Once
 * nTutorialStep reaches 43, it also toggles night vision, opens the settlement at 6:00, schedules
 * a fire and a nag message for a later hour, and starts them when that hour comes. A game minute
 * spans several frames, so flags such as bShowCalcul, bEventCall and bShowJansori keep each event
 * to one run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class TimeMgr : Manager < TimeMgr > {
	/// <summary>
	/// Total game minutes elapsed, not a per-frame delta; FromTimeString reads it as minutes.
	/// </summary>
	public float DeltaTime = 0;
	public float PassedTime = 0;
	public Text text; // 테스트용 임시로 시간 표출 - X
	private int century,year,month,day,lastday,hour,min; // 초는 제외

	public GameObject ScreenFilter; // 시간에 따라 바뀌는 효과 - X
	public Color matColor;
	public Color tmpcolor;
	public bool bTimePause; // 시간설정여부 - X

	public Light lightt;

	public GameObject Janso; // 잔소리하는 캐릭터 - X
	public GameObject JansoriTmp; // 잔소리창 설정 - X
    public GameObject JansoriPar; // 잔소리창을 부모에 집어넣음
    public int EventAlarm = 0; // 랜덤 이벤트발생저장금지저장 - X
    bool bEventPoss; // 아직 이벤트의 자유가 없는가

    public float GameSpeed = 1.0f;
	public string SaveDataMgrString; // 이건 무조건 BaseMgr로 줄 것 - 최초화면용

	public bool bEventCall; // 화재발생 - X
	public int EventCallTime; // 화재발생시간

	public GameObject CalCul; // 정산 - X
	public bool bShowCalcul; // 정산창 - X
	public bool bShowJansori; // 재소리 - X
	public int JansoriTime;
    public int JansoriIndex; // 일단 설정을 건물번호로 해서 해당 건물이 잔소리 내를 반영할 수 있게

	public GameObject NightVision; // * 커밋화면용
	void Start(){
		bShowJansori = false;
		bShowCalcul = false;
		bEventCall = false;
		EventCallTime = 0;
		JansoriTime = 0;
		JansoriIndex = 0;
		GameSpeed = 1.0f;
		lastday = 100;
		bEventPoss = false;
		// The filter material's current color is the point that UpdateWorldSunSet eases from.
		tmpcolor = matColor = ScreenFilter.transform.gameObject.GetComponent<MeshRenderer>().material.color;
		SetWorldSunSet();
		UpdateWorldSunSet();
	}

	void CallCalcul(){
		MenuInfo.GetInstance().UICount++;
		CalCul.gameObject.SetActive(true);
		CalCul.GetComponent<CalculateMenu>().SetCalcul(true,UserInfo.GetInstance().nowProfit,UserInfo.GetInstance().TotalRepairCost); // 일단 true는 이게 정산창이다라는 의미
	}

	void Update() {
			Time.timeScale = 1;
			if(!bTimePause){
				// Update has just set timeScale to 1, so game time runs at 8 minutes per real
				// second, and one game hour takes 7.5 seconds.
				DeltaTime += Time.deltaTime * Time.timeScale * 8;
				FromTimeString(DeltaTime);
				UpdateWorldSunSet();

				// Until the tutorial reaches step 43, which SetNext sets when the tutorial ends,
				// only the clock and lighting run.
				if(TutorialMgr.GetInstance().nTutorialStep<43)
					return;

				if(hour < 8 || hour >= 20){
					if(!NightVision.gameObject.active)NightVision.gameObject.SetActive(true);
				}else if(hour >= 8 || hour < 20){
					if(NightVision.gameObject.active)NightVision.gameObject.SetActive(false);
				}

				// The 6:00 minute lasts several frames, so bShowCalcul lets the settlement, mood
				// roll, save and fire roll run once. It is cleared again at 6:01.
				if(hour ==6 && min ==0 ){
					if(!bShowCalcul){ // 정산이창뜬다
						bShowCalcul = true;
						UserInfo.GetInstance().depression = UnityEngine.Random.Range(0,4);
						CallCalcul();
						UserInfo.GetInstance().CalculHappy();
						DataMgr.GetInstance().SaveUserState();

						// Rolled once with the settlement. Range(1,100) gives 1 to 99, so 80 of 99
						// rolls start a fire.
						if(	UnityEngine.Random.Range(1,100)<= 80){ // 화재
							bEventCall = true;
							// Range(7,27) gives 7 to 26, so the fire hour is 7 to 23 on the same
							// day, or 0 to 2 after midnight, which is before the next settlement.
							EventCallTime = UnityEngine.Random.Range(7,27) % 24;
						}
					}

					if(!bShowJansori){
						bShowJansori = true;
						// Range(7,29) gives 7 to 28, so the nag hour is 7 to 23 or 0 to 4, and
						// bShowJansori stays set until that hour.
						JansoriTime = UnityEngine.Random.Range(7,29) % 24;
						//컴퓨터가 있는 건물을 무작위로 골라서
						// 2 to Count picks one of the buildings after the first, the last one included.
						int pickPosition = UnityEngine.Random.Range(2,UserInfo.GetInstance().LinkedObj.Count + 1); // 기지동은 무조건 있으니까
						int pickedCode = 1;
						// Counts down to the pickPosition-th building in list order. If no element
						// is reached, pickedCode stays 1.
						foreach(var obj in UserInfo.GetInstance().LinkedObj){
							pickPosition--;
							if(pickPosition == 0){
                                pickedCode = obj.transform.gameObject.GetComponent<CubeCtrl>().index;
								break;
							}
						}

                        // Event ids run from 1 to GetCount. The first event tied to the picked
                        // building with a nonzero facility number shows its text, and then the
                        // loop stops.
                        for(int i = 1; i < EventMgr.GetInstance().GetCount()+1;i++){
                            NewsData dataEvent = EventMgr.GetInstance().GetData(i);
                            if(dataEvent.FacilityNum == pickedCode){//틈만나면 잔소리를해요
                                JansoriIndex = dataEvent.FacilityNum;
                                if (JansoriIndex != 0){
                                    JansoriTmp.gameObject.SetActive(true);
                                    JansoriTmp.gameObject.GetComponent<Jansori>().SetJansori(StringMgr.GetInstance().GetString(dataEvent.Des));
                                    JansoriTmp.gameObject.GetComponent<Animator>().SetTrigger("Play");
                                    break;
                                }
                            }
                        }
					}
				}
				// Clearing bEventCall makes the fire start once, even though the hour's first
				// minute lasts several frames.
				if(bEventCall && hour == EventCallTime && min ==0){
					bEventCall = false;
					//화재로 UI에 화재가 났다고 표시만해주면 끝인겜
					CalamityEventMgr.GetInstance().SetFireEvnet();
				}
				if(bShowJansori && hour == JansoriTime && min ==0){
					bShowJansori = false;
				}
				if(bEventPoss){//발생 가능 이벤트가 있다면 확률적으로 발생
		        	bEventPoss = false;
				}
				if(hour ==6 && min == 1){
					bShowCalcul = false;
				}
			}
	}

	/// <summary>
	/// Sets timeScale and GameSpeed to 0 or 1. The clock itself stops through bTimePause, which
	/// Update checks.
	/// </summary>
	public void SetPause(bool pause){
		bTimePause = pause;
		if(bTimePause){
			Time.timeScale = 0;
			TimeMgr.GetInstance().GameSpeed = 0;
		}else{
			Time.timeScale = 1;
			TimeMgr.GetInstance().GameSpeed = 1;
		}
	}

	public  bool GetPause(){
		return bTimePause;
	}

	/// <summary>
	/// Treats nTime as whole minutes, with 24-hour days, 30-day months and 12-month years; for
	/// example, 1000 gives 16h 40min of day 0. The century is computed but not shown.
	/// </summary>
	public  void FromTimeString(float nTime ){
		min = (int)nTime;
		hour = min/60;
		day = hour / 24;
		month = day/ 30;
		year = month / 12;
		century = year / 100;

		min = min % 60;
		hour = hour % 24;
		day = day % 30;
		month = month % 12;
		year = year % 100;

		text.text = year + "y" + month + "m" +day +"day"+ hour+"h" +min+"min";

	}

	/// <summary>
	/// Snaps the tint and light at once. Hours 6 to 10 match no branch, so tmpcolor and the
	/// intensity keep their previous values.
	/// </summary>
	public void SetWorldSunSet(){ // 시간에 따른 아침-낮-점심-밤 표현
		if(hour<=5){
			tmpcolor = new Color(0.545f,0.654f,0.717f,0.4f);
			lightt.intensity = 0f;
		}else if(hour>10  && hour <17){
			tmpcolor = new Color(1,1,1,0.0f);
			lightt.intensity = 1.4f;
		}else if(hour>16 && hour < 23){
			tmpcolor = new Color(0.482f,0.196f,0.403f,0.2f);
			lightt.intensity = 0.7f;
		}else if(hour>22){
			tmpcolor = new Color(0.117f,0.121f,0.168f,0.6f);
			lightt.intensity = 0.0f;
		}
		ScreenFilter.transform.gameObject.GetComponent<MeshRenderer>().material.color = tmpcolor;
	}

	void UpdateWorldSunSet(){
	// Only in hours 5, 11, 17 and 23 does each frame move matColor and the light part of the way
	// (deltaTime*0.5) toward that hour's target. Otherwise matColor holds, and every call writes
	// it to the material.
	if(hour ==5){
			tmpcolor = new Color(0.545f,0.654f,0.717f,0.4f);
			matColor = Vector4.Lerp(matColor,tmpcolor,Time.deltaTime*0.5f);

			lightt.intensity = Mathf.Lerp(lightt.intensity,0f,Time.deltaTime * 0.5f);
		}else if(hour ==11 ){
			tmpcolor = new Color(1,1,1,0.0f);
			matColor = Vector4.Lerp(matColor,tmpcolor,Time.deltaTime*0.5f);

            lightt.intensity = Mathf.Lerp(lightt.intensity,1.4f,Time.deltaTime * 0.5f);
		}else if(hour ==17){
			tmpcolor = new Color(0.482f,0.196f,0.403f,0.2f);
			matColor = Vector4.Lerp(matColor,tmpcolor,Time.deltaTime*0.5f);
			lightt.intensity = Mathf.Lerp(lightt.intensity,0.7f,Time.deltaTime * 0.5f);
		}else if(hour ==23){
			tmpcolor = new Color(0.117f,0.121f,0.168f,0.6f);
			matColor = Vector4.Lerp(matColor,tmpcolor,Time.deltaTime*0.5f);
			lightt.intensity = Mathf.Lerp(lightt.intensity,0.0f,Time.deltaTime * 0.5f);
		}
		ScreenFilter.transform.gameObject.GetComponent<MeshRenderer>().material.color = matColor;
	}
}
