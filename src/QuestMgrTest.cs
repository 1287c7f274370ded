/*
 * Loads QuestData entries from the files in RankDataFiles into its own code-keyed table. It has
 * the same loading, lookup and count methods as QuestMgr, but none of its quest tracking, rows or
 * saving.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class QuestMgrTest : Manager<QuestMgrTest>
{
    public List<string> RankDataFiles;


    protected Dictionary<int, QuestData> types;
    protected Loader<QuestData> loader;

    void Start()
    {
    }

    void Update()
    {
    }

    protected override void Init()
    {
        types = new Dictionary<int, QuestData>();


        if (RankDataFiles != null)
        {
            foreach (string dataFile in RankDataFiles)
            {

                LoadQuestDataFromResource(dataFile, false);

            }
        }

        initialised = true;
    }

    public virtual bool CanBuildBuilding(int code)
    {

        if (types.ContainsKey(code))
        {

            return true;

        }
        return false;

    }

    /// <summary>
    /// Creates the loader once. A duplicate code makes Dictionary.Add throw, which is rethrown
    /// unless skipDuplicates is true, in which case the first entry is kept.
    /// </summary>
    public virtual void LoadQuestDataFromResource(string dataFile, bool skipDuplicates)
    {

        if (loader == null)
        {

            loader = new Loader<QuestData>();

        }


        List<QuestData> loadedQuests = loader.Load(dataFile);


        foreach (QuestData quest in loadedQuests)
        {

            try
            {

                types.Add(quest.Code, quest);

            }
            catch (System.Exception e)
            {
                if (!skipDuplicates)
                {

                    throw e;

                }
            }

        }


    }


    /// <summary>
    /// Null for a code that is not in the table.
    /// </summary>
    public virtual QuestData GetQuestData(int id)
    {

        if (types.ContainsKey(id))
        {

            return types[id];

        }

        return null;
    }




    /// <summary>
    /// Number of distinct codes loaded.
    /// </summary>
    public virtual int GetCount()
    {

        return types.Count();

    }
}
