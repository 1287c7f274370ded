// Stand-in for the game's Google Play Games manager: with no Play Games service it signs in the local
// user, logs achievements and scores, and keeps the cloud save slot (DataMgr.SaveFile as XML) in
// Cloud/SaveSlot.xml under persistentDataPath.
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class GPGSMgr : Manager<GPGSMgr>
{
    public bool bLogin;

    static readonly XmlSerializer serializer = CreateSerializer();

    static string CloudFile { get { return Path.Combine(Application.persistentDataPath, "Cloud", "SaveSlot.xml"); } }

    static XmlSerializer CreateSerializer()
    {
        // The quest rows are scene objects, not save data.
        XmlAttributeOverrides overrides = new XmlAttributeOverrides();
        overrides.Add(typeof(SaveForm), "NowQuestList", new XmlAttributes { XmlIgnore = true });
        return new XmlSerializer(typeof(SaveForm), overrides);
    }

    // The Play Games session outlives scenes, as the platform's does.
    protected override void Init() { base.Init(); DontDestroyOnLoad(gameObject); }

    public void InitializeGPGS() { Debug.Log("GPGS: initialized (local player)"); }

    public bool IsLogin() { return bLogin; }

    public void LoginGPGS()
    {
        bLogin = true;
        Debug.Log("GPGS: signed in as " + Environment.UserName);
    }

    public void LogoutGPGS()
    {
        bLogin = false;
        Debug.Log("GPGS: signed out");
    }

    public void UnlockAchieve(int index) { Debug.Log("GPGS: achievement " + index + " unlocked"); }

    public void ReportScore(int score) { Debug.Log("GPGS: score " + score + " reported"); }

    public string GetNameGPGS() { return bLogin ? Environment.UserName : null; }

    /// <summary>No profile picture here.</summary>
    public Texture2D GetImageGPGS() { return null; }

    /// <summary>Writes DataMgr.SaveFile, which the local saves before this call have just filled.</summary>
    public void SaveToCloud()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
        using (FileStream f = File.Create(CloudFile))
            serializer.Serialize(f, Manager<DataMgr>.GetInstance().SaveFile);
        Debug.Log("GPGS: saved to cloud");
        Manager<DataMgr>.GetInstance().StartLoading(false, 0);
    }

    /// <summary>Reads the slot into DataMgr.SaveFile, writes it to the local saves and applies it to the game.</summary>
    public void LoadFromCloud()
    {
        DataMgr data = Manager<DataMgr>.GetInstance();
        if (!File.Exists(CloudFile))
        {
            Debug.Log("GPGS: no cloud save");
            data.StartLoading(false, 1);
            return;
        }
        using (FileStream f = File.OpenRead(CloudFile))
            data.SaveFile = (SaveForm)serializer.Deserialize(f);
        Debug.Log("GPGS: loaded from cloud");

        data.SaveUserStateCLOUD();
        data.SaveConstStateCLOUD();
        data.SaveOptionCLOUD();
        Manager<QuestMgr>.GetInstance().SaveQuestDataCLOUD();

        data.LoadUserStateCLOUD();
        data.LoadConstStateCLOUD();
        data.LoadOptionCLOUD();
        data.LoadByuljumCLOUD();
        data.StartLoading(false, 1);
    }
}
