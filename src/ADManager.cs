/*
 * Shows a Unity Ads video on request and pays a reward only when it finishes. OnBtnUnityAds stores
 * the reward type in _type and raises MenuInfo.UICount before Show. The shared _ShowOpt routes the
 * result to OnAdsShowResultCallBack, which lowers UICount again and grants 1000 gold for type 0 or
 * 1 cash for type 1 on Finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ADManager : MonoBehaviour {
    public Button _BtnUnityAds;

    private int _Gold;
    private int _type;
    private ShowOptions _ShowOpt = new ShowOptions();

    private void Awake()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);

        _ShowOpt.resultCallback = OnAdsShowResultCallBack;

        UpdateButton();
    }

    private void OnAdsShowResultCallBack(ShowResult _result)
    {
        // UICount is lowered whatever the result, so a skipped or failed ad releases touches too.
        Manager<MenuInfo>.GetInstance().UICount--;

        if (_result == ShowResult.Finished)
        {
            if (_type == 0)
            {
                Manager<UserInfo>.GetInstance().GetGold(1000);
            }
            else if(_type == 1)
            {
                Manager<UserInfo>.GetInstance().GetCash(1);
            }
        }
    }

    private void UpdateButton()
    {

    }

    public void OnBtnUnityAds(int type)
    {
        // With no ad ready, only an alarm (string 242) appears and UICount is left alone, since no
        // callback will follow to lower it.
        if (Advertisement.IsReady() == false)
        {
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(0, Manager<StringMgr>.GetInstance().GetString(242), 0, string.Empty, string.Empty, string.Empty);
            return;
        }

        _type = type;

        Manager<MenuInfo>.GetInstance().UICount++;

        Advertisement.Show(null, _ShowOpt);
    }

    // Update is called once per frame
    void Update () {
        UpdateButton();
    }

}
