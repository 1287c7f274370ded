/*
 * A serializable record of an NPC's code, image name, grade, gender, age and job, with virtual
 * properties that subclasses can override.
 */
using UnityEngine;

[System.Serializable]
public class NPCData
{
    public virtual int code { get; set; }
    public virtual string NpcImg { get; set; }
    public virtual int Grade { get; set; }
    public virtual int Gender { get; set; }
    public virtual int Age { get; set; }
    public virtual int Job { get; set; }
}
