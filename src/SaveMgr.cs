/*
 * Plain serializable property bags for saved game state with no logic of their own. SaveForm
 * carries player-wide values, settings and progress counters, and nests SaveConstForm entries in
 * ConstList alongside quest lists.
 */
using UnityEngine;
using System; 
using System.Collections.Generic;
using Vectrosity;
using Vectrosity.Demos;

[System.Serializable]
public class SaveConstForm
{
    /// <summary>
    /// Onlyindex and Index are separate keys; both are kept per entry.
    /// </summary>
    public virtual int Onlyindex { get; set; }
    public virtual int Index { get; set; }
    public virtual int Level { get; set; }
    public virtual float Passtime { get; set; }
    public virtual int Clean { get; set; }
}


[Serializable]
public class SaveForm
{

    public virtual int ID{get; set;}
    public virtual int Rank { get; set; }
    public virtual int Exp { get; set; }
    public virtual int Gold { get; set; }
    public virtual int Cash { get; set; }
    public virtual int WorldLevel { get; set; }
    public virtual string SaveTime { get; set; }
    public virtual float WorldTime { get; set; }

    public virtual string UserInfoString { get; set; }
    public virtual int TutorialStep { get; set; }
    public virtual int Langindex { get; set; }
    public virtual string BuilingName { get; set; }
    public virtual int nowScrollType { get; set; }
    public virtual int nowProfit { get; set; }
    public virtual int nowCost { get; set; }
    public virtual int depress { get; set; }

    public virtual float sfxvol { get; set; }
    public virtual float bgmvol { get; set; }

    public virtual int totalcleannum { get; set; }


    /// <summary>
    /// No collection here has an initializer, so a new SaveForm keeps ConstList, QuestCompleteList
    /// and NowQuestList null until a caller assigns them.
    /// </summary>
    public virtual List<SaveConstForm> ConstList { get; set; }

    public virtual List<int> QuestCompleteList { get; set; }

    public virtual LinkedList<GameObject> NowQuestList { get; set; }


}
