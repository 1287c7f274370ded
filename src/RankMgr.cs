/*
 * Builds the rank table when the manager initialises: rows from each file in RankDataFiles go into
 * a dictionary keyed by Rank. GetRankTypeData then looks up a row by rank. initialised is set only
 * after every file has loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One row of the rank table, keyed by Rank. Unlock and Unlockreward are string ids, 0 = none.
/// </summary>
[Serializable]
public class RankData
{
	public virtual int Rank { get; set; }
	public virtual int Exp { get; set; }
	public virtual int Minusclean { get; set; }

	public virtual int Unlock1 { get; set; }
	public virtual int Unlock2 { get; set; }
	public virtual int Unlock3 { get; set; }
	public virtual int Unlock4 { get; set; }
	public virtual int Unlockreward1 { get; set; }
	public virtual int Unlockreward2 { get; set; }
	public virtual int Unlockreward3 { get; set; }
	public virtual int Unlockreward4 { get; set; }
}

public class RankMgr : Manager<RankMgr> {

	public List<string> RankDataFiles;
	protected Dictionary<int, RankData> types;
	protected Loader<RankData> loader;

	/// <summary>
	/// A null RankDataFiles leaves the table empty but still marks it initialised. A Rank repeated
	/// within or across files makes Dictionary.Add throw ArgumentException, which ends Init before
	/// initialised is set.
	/// </summary>
	protected override void Init()
	{
		types = new Dictionary<int, RankData>();
		Debug.Log("스트립트 초기화 : RankData");
		if (RankDataFiles != null)
		{
			foreach (string dataFile in RankDataFiles)
			{
				// One loader is created on the first file and reused for the rest.
				if (loader == null)
				{
					loader = new Loader<RankData>();
				}
				foreach (RankData el in loader.Load(dataFile))
				{
					types.Add(el.Rank, el);
				}
			}
		}
		initialised = true;
	}

	/// <summary>
	/// Returns null for an unknown rank.
	/// </summary>
	public virtual RankData GetRankTypeData(int rank)
	{
		// This needs Init to have run, because types is null before then.
		if (types.ContainsKey(rank))
		{
			return types[rank];
		}
		return null;
	}
}
