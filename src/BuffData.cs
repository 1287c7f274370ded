/*
 * Holds buff definitions as loaded rows (BuffData, keyed by Code) and active buff entries
 * (BuffListItem) that sort by buff type.
 */
using UnityEngine;
using System;

[Serializable]
public class BuffData
{
    public virtual int Code { get; set; }

    public virtual int BuffType { get; set; }
    public virtual int BuffRange { get; set; }
    public virtual int FacilityNum { get; set; }

    public virtual int ValueType { get; set; }
    public virtual int ValueNum { get; set; }

    public virtual int BuffName { get; set; }
    public virtual int BuffDes { get; set; }
}

public class BuffListItem : IComparable<BuffListItem>
{
    public int type;
    public int valueType;
    public int value;
    public float maxtime;
    public int eventtype;

    public BuffListItem(int EventType,int bufftype, int buffvaluetype, int buffvalue,float time)
    {
        eventtype = EventType;
        type = bufftype;
        valueType = buffvaluetype;
        value = buffvalue;
        maxtime = time;
    }

    public int CompareTo(BuffListItem other)
    {
        if (other == null) return 1;
        // Subtracting types orders ascending: type 3 against 5 gives -2, so 3 comes first; a null
        // other counts as smaller.
        return type - other.type;
    }
}
