/*
 * Keeps a table of BuffData keyed by Code. Init makes a new table, loads each resource in
 * BuffDataFiles through a Loader created on first use, and then sets initialised; the lookups
 * below read only that table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public class BuffMgr : Manager<BuffMgr> {

    public List<string> BuffDataFiles;
    protected Dictionary<int, BuffData> types;
    protected Loader<BuffData> loader;

    protected override void Init()
    {
        types = new Dictionary<int, BuffData>();
        Debug.Log("스트립트 초기화 : BuffData");
        // A null file list leaves the table empty but still marks it initialised.
        if (BuffDataFiles != null)
        {
            foreach (string dataFile in BuffDataFiles)
            {
                LoadBuffDataFromResource(dataFile, false);
            }
        }
        initialised = true;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// True whenever the code has a buff entry; nothing else is checked.
    /// </summary>
    public virtual bool CanBuildBuilding(int code)
    {
        if (types.ContainsKey(code))
        {
            return true;
        }
        return false;
    }

    public virtual void LoadBuffDataFromResource(string dataFile, bool skipDuplicates)
    {

        if (loader == null)
        {
            loader = new Loader<BuffData>();
        }
        List<BuffData> loadedtypes = loader.Load(dataFile);
        foreach (BuffData el in loadedtypes)
        {
            try
            {
                // Add throws on a repeated Code; Init passes skipDuplicates false, so the
                // exception is rethrown, loading stops and rows already added stay.
                types.Add(el.Code, el);
            }
            catch (Exception e)
            {
                if (skipDuplicates == false)
                {
                    throw e;
                }
            }
        }
    }

    public virtual BuffData GetBuffTypeData(int id)
    {
        if (types.ContainsKey(id))
        {
            return types[id];
        }
        return null;
    }

    public virtual int GetCount()
    {
        return types.Count();
    }
}
