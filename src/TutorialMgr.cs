/*
 * Drives the tutorial as numbered steps. Init loads step records from each file in TutoFiles into
 * Tutodata, keyed by code. SetTutorialSteping records a step and turns panels, arrows and the talk
 * box on or off for it, while SetNext moves on to the current step's NextCode; step 22 calls
 * SetNext by itself. At step 42, SetNext ends the tutorial by setting step 43, and TimeMgr checks
 * for that value before it runs its daily events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Split_Unicode;
using System.Linq;

/// <summary>
/// code is the key in Tutodata, NextCode is the step SetNext moves to, talkNum is a StringMgr
/// string id, and Img is the value passed to TalkUI.SetTalk.
/// </summary>
[Serializable]
public class TutorialData{
	public virtual int code{get;set;}
	public virtual int NextCode{get;set;}
	public virtual int Img{get;set;}
	public virtual int talkNum { get; set; }
}
public class TutorialMgr : Manager<TutorialMgr> {
	//-----------멀티언어-----------//
	public int nLangIndex;
	public List<string> TutoFiles;
	/// <summary>
	/// Step records keyed by code; Init rebuilds this empty.
	/// </summary>
	protected Dictionary<int, TutorialData> Tutodata;
	/// <summary>
	/// Created on the first load and reused for later files.
	/// </summary>
	protected Loader<TutorialData> loader;
	//------------------------------//
	public int nTutorialStep; // 현재 튜토리얼 단계

	public GameObject TutoBG; // 기본 배경
	public GameObject NickEnter; // 닉네임입력
	/// <summary>
	/// SetTutorialSteping uses indices 0 to 13. Each case hides the arrow the previous step showed,
	/// so steps must run in sequence for old arrows to go away.
	/// </summary>
	public GameObject[] Tutoarrow; // 튜토리얼 화살표

	public GameObject SelectM_tuto; // 셀렉트

	public GameObject BackPanel; // 월드맵 홈화면에 그 검은 배경
    public GameObject BackPanel2;
	/// <summary>
	/// Indices 0 to 3 are used, and SetNext hides all four.
	/// </summary>
	public GameObject[] ShopPanel; // 튜토리얼용 ShopPanel
	// Use this for initialization
	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Cases that show talk read stepData, so those steps must exist in the loaded data;
	/// GetTutorialStep returns null for an unknown step.
	/// </summary>
	public void SetTutorialSteping(int nStep){
		// stepData is fetched by nStep before nTutorialStep changes, so the talk uses the new
		// step's record.
		TutorialData stepData = GetTutorialStep(nStep);
		nTutorialStep = nStep;
		// Both panels go on for every step; cases 9, 24, 31 and 42 then turn one of them back off.
		BackPanel.gameObject.SetActive(true);
        BackPanel2.gameObject.SetActive(true);

		switch(nStep){
			case 1 :
				TutoBG.gameObject.SetActive(true);
				TalkUI.GetInstance().SetTalk(1, stepData.Img, StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

			// Step 3 opens the nickname entry over the background, and step 4 saves and hides
			// both.
			case 3 :
				TutoBG.gameObject.SetActive(true);
				NickEnter.gameObject.SetActive(true);
				TalkUI.GetInstance().CloseTalk();

			break;

			case 4 :
				DataMgr.GetInstance().SaveUserState();
				TutoBG.gameObject.SetActive(false);
				NickEnter.gameObject.SetActive(false);
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

			// Steps 9, 24 and 31 show arrow 0 with BackPanel off. The following step (10, 25 or
			// 32) hides arrow 0, and the top of this method turns BackPanel on again.
			case 9 :
				TalkUI.GetInstance().CloseTalk();
				Tutoarrow[0].gameObject.SetActive(true);
				BackPanel.gameObject.SetActive(false);
                BackPanel2.gameObject.SetActive(true);
				ShopPanel[0].gameObject.SetActive(true);
			break;

			case 10 :
				BackPanel.gameObject.SetActive(true);
                BackPanel2.gameObject.SetActive(true);
				Tutoarrow[0].gameObject.SetActive(false);
				Tutoarrow[1].gameObject.SetActive(true);
			break;

			case 11 :
				Tutoarrow[1].gameObject.SetActive(false);
				Tutoarrow[2].gameObject.SetActive(true);
			break;

			case 12 :
				Tutoarrow[2].gameObject.SetActive(false);
				Tutoarrow[3].gameObject.SetActive(true);
			break;

			// Steps 13, 19, 28 and 35 follow a build: they close the build list (and take its count
			// off UICount), unpause time and return to the world view.
			case 13 :
                WorldMgr.GetInstance().BuildList.SetActive(false);
                WorldMgr.GetInstance().BlackC.SetActive(false);
                MenuInfo.GetInstance().UICount--;
                TimeMgr.GetInstance().SetPause(false);
               WorldMgr.GetInstance().nShowMenu = false;
				Tutoarrow[3].gameObject.SetActive(false);
				Tutoarrow[4].gameObject.SetActive(true); // 클릭해서 되돌리기
			break;

			// Grants the experience listed for rank type 1, then saves user state.
			case 14 :
				Tutoarrow[4].gameObject.SetActive(false);
				UserInfo.GetInstance().GetExp(RankMgr.GetInstance().GetRankTypeData(1).Exp);
				DataMgr.GetInstance().SaveUserState();
			break;

			case 15 :
				DataMgr.GetInstance().SaveUserState();
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

			case 18 :
				TalkUI.GetInstance().CloseTalk();
				Tutoarrow[5].gameObject.SetActive(true);
			break;

			case 19 :
                WorldMgr.GetInstance().BuildList.SetActive(false);
                WorldMgr.GetInstance().BlackC.SetActive(false);
                MenuInfo.GetInstance().UICount--;
                TimeMgr.GetInstance().SetPause(false);
                WorldMgr.GetInstance().nShowMenu = false;
				Tutoarrow[5].gameObject.SetActive(false);
				Tutoarrow[6].gameObject.SetActive(true);
			break;

			// Arrow 6 is already on from step 19; this step also clears arrow 5 and the talk box.
			case 20 :
				Tutoarrow[6].gameObject.SetActive(true);
				Tutoarrow[5].gameObject.SetActive(false);
				TalkUI.GetInstance().CloseTalk();
			break;

			case 21 :
				Tutoarrow[6].gameObject.SetActive(false);
				Tutoarrow[7].gameObject.SetActive(true);
			break;

			// nTutorialStep is already 22, so SetNext moves straight on to step 22's NextCode, and
			// step 22 shows nothing of its own.
			case 22 :
				Tutoarrow[7].gameObject.SetActive(false);
				DataMgr.GetInstance().SaveUserState();
                SetNext();
			break;

			case 23 :
				DataMgr.GetInstance().SaveUserState();
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

			case 24 :
				TalkUI.GetInstance().CloseTalk();
				Tutoarrow[0].gameObject.SetActive(true);
				BackPanel.gameObject.SetActive(false);
                BackPanel2.gameObject.SetActive(true);
			break;

			// Swaps shop panel 0 for panel 1; step 32 later swaps panel 1 for panel 3.
			case 25 :
				Tutoarrow[0].gameObject.SetActive(false);
				Tutoarrow[8].gameObject.SetActive(true);
				BackPanel.gameObject.SetActive(true);
                BackPanel2.gameObject.SetActive(true);
				ShopPanel[0].gameObject.SetActive(false);
				ShopPanel[1].gameObject.SetActive(true);
			break;

			case 26 :
				Tutoarrow[8].gameObject.SetActive(false);
				Tutoarrow[2].gameObject.SetActive(true);
			break;

			case 27 :
				Tutoarrow[2].gameObject.SetActive(false);
				Tutoarrow[3].gameObject.SetActive(true);
			break;

			case 28 :
                WorldMgr.GetInstance().BuildList.SetActive(false);
                WorldMgr.GetInstance().BlackC.SetActive(false);
                MenuInfo.GetInstance().UICount--;
                TimeMgr.GetInstance().SetPause(false);
                WorldMgr.GetInstance().nShowMenu = false;
				Tutoarrow[3].gameObject.SetActive(false);
				break;

			case 29 :
				DataMgr.GetInstance().SaveUserState();
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

			case 31 :
				DataMgr.GetInstance().SaveUserState();
				TalkUI.GetInstance().CloseTalk();
				Tutoarrow[0].gameObject.SetActive(true);
				BackPanel.gameObject.SetActive(false);
                BackPanel2.gameObject.SetActive(true);
			break;

			case 32 :
				Tutoarrow[0].gameObject.SetActive(false);
				Tutoarrow[9].gameObject.SetActive(true);
                ShopPanel[1].gameObject.SetActive(false);
                ShopPanel[3].gameObject.SetActive(true);
			break;

			// Arrow 13 is shown only between steps 33 and 34. Step 34 returns to arrow 3, the
			// arrow that steps 13, 28 and 35 hide.
			case 33 :
				Tutoarrow[9].gameObject.SetActive(false);
				Tutoarrow[13].gameObject.SetActive(true);
			break;

			case 34 :
				Tutoarrow[13].gameObject.SetActive(false);
				Tutoarrow[3].gameObject.SetActive(true);
			break;

			case 35 :
                WorldMgr.GetInstance().BuildList.SetActive(false);
                WorldMgr.GetInstance().BlackC.SetActive(false);
                MenuInfo.GetInstance().UICount--;
                TimeMgr.GetInstance().SetPause(false);
               WorldMgr.GetInstance().nShowMenu = false;
				
				Tutoarrow[3].gameObject.SetActive(false);
			break;

			case 36 :
                DataMgr.GetInstance().SaveUserState();
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;
			case 37 : 
				DataMgr.GetInstance().SaveUserState();
				TalkUI.GetInstance().CloseTalk();
				Tutoarrow[10].gameObject.SetActive(true);
			break;

			case 38 :
				Tutoarrow[10].gameObject.SetActive(false);
				Tutoarrow[11].gameObject.SetActive(true);
			break;

			case 39 :
				Tutoarrow[11].gameObject.SetActive(false);
			break;

			case 40 :
				DataMgr.GetInstance().SaveUserState();
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

			// Closes the open menu through MenuInfo before showing this step's talk.
			case 41 :
				MenuInfo.GetInstance().ClickClose();
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

			// Unlike the other steps, this leaves BackPanel on and BackPanel2 off, with arrow 12
			// on the settings button; the next SetNext ends the tutorial.
			case 42 :
				TalkUI.GetInstance().CloseTalk();
				DataMgr.GetInstance().SaveUserState();
				Tutoarrow[12].gameObject.SetActive(true); // 설정 버튼
				BackPanel.gameObject.SetActive(true);
                BackPanel2.gameObject.SetActive(false);
			break;

			// Every step not listed above, such as 2, 5 to 8, 16, 17 and 30, only shows its talk.
			default:
				TalkUI.GetInstance().SetTalk(1, stepData.Img,StringMgr.GetInstance().GetString(stepData.talkNum));
			break;

		}
	}

	/// <summary>
	/// Resets to step 1 and loads every file in order. initialised is set even when TutoFiles is
	/// null and nothing loads.
	/// </summary>
	protected override void Init(){
		nTutorialStep = 1;
		Tutodata = new Dictionary<int, TutorialData>();

		Debug.Log("스트립트 초기화 : TutorialData");

		if (TutoFiles != null)
		{
			foreach(var dataFile in TutoFiles)
			{
				LoadTutorialDataFromResource(dataFile, false);
			}
		}
		initialised = true;
	}

    /// <summary>
    /// True only when Tutodata has a record with this code.
    /// </summary>
    public virtual bool CanBuildBuilding(int buildingTypeId)
    {
        // the building type data is not present
        if (!Tutodata.ContainsKey(buildingTypeId))
            return false;

        return true;
    }

    /// <summary>
    /// Accepts any building.
    /// </summary>
    public virtual bool CanBuildBuilding(CubeData building)
    {
        return true;
    }

	/// <summary>
	/// Add throws on a code that is already present. With skipDuplicates, the record loaded first
	/// is kept; otherwise the exception is rethrown and the rest of the file is not added. Init
	/// passes false.
	/// </summary>
	public virtual void LoadTutorialDataFromResource(string dataFile, bool skipDuplicates)
	{
		if(loader == null) loader = new Loader<TutorialData>();
		List<TutorialData> dataSet = loader.Load(dataFile);

		foreach(var elemData in dataSet)
		{
			try
			{
				Tutodata.Add(elemData.code, elemData);
			}
			catch(Exception e)
			{
				if(!skipDuplicates)
				{
					throw e;
				}
			}
		}
	}

	/// <summary>
	/// Returns null for a code that was not loaded, while the int getters below return 0 instead.
	/// </summary>
	public virtual TutorialData GetTutorialStep(int id)
	{

		if (Tutodata.ContainsKey(id))
			return Tutodata[id];
		else
			return null;
	}

	public virtual int GetTalkNum(int id){
		
		if (Tutodata.ContainsKey(id))
			return Tutodata[id].talkNum;
		else
			return 0;
	}

	public virtual int GetImgNum(int id){
		
		if (Tutodata.ContainsKey(id))
			return Tutodata[id].Img;
		else
			return 0;
	}

	public virtual int GetNext(int id){
		if (Tutodata.ContainsKey(id))
			return Tutodata[id].NextCode;
		else
			return 0;
	}

	/// <summary>
	/// At step 42 this ends the tutorial: it sets step 43, closes the talk and menu, unpauses time,
	/// zeroes UICount, saves state, hides all shop panels, arrow 12 and both back panels, and
	/// unlocks achievement 1. Otherwise it runs the NextCode of the current step, and it does
	/// nothing if that step has no record.
	/// </summary>
	public virtual  void SetNext(){
        if(nTutorialStep == 42){
			nTutorialStep = 43;
			TalkUI.GetInstance().CloseTalk(); // 마지막도 닉네임을 입력받자고해서
            MenuInfo.GetInstance().ClickClose();
			TimeMgr.GetInstance().SetPause(false);
			DataMgr.GetInstance().SaveUserState();
			Tutoarrow[12].gameObject.SetActive(false); // 설정 버튼
			MenuInfo.GetInstance().UICount = 0;
			ShopPanel[0].gameObject.SetActive(false); //옰버튼
			ShopPanel[1].gameObject.SetActive(false); //건물업 메뉴 끄기
			ShopPanel[2].gameObject.SetActive(false); // 정산창
			ShopPanel[3].gameObject.SetActive(false); // 설비업 메뉴
			BackPanel.gameObject.SetActive(false); // BackPanel은 왼쪽 메뉴쪽 배경판이라 건물을 여러개 짓고 가려질 수 있으니(아니면 다소 처리를 해줘야할 수도 있음)
            BackPanel2.gameObject.SetActive(false);
			GPGSMgr.GetInstance().UnlockAchieve(1); // 튜토리얼 끝
			return;
		}

		if (Tutodata.ContainsKey(nTutorialStep))
			SetTutorialSteping(Tutodata[nTutorialStep].NextCode);
	}

	/// <summary>
	/// Counts the loaded step records.
	/// </summary>
	public virtual int GetTutorialDataCount(){
		return Tutodata.Count();
	}


}
