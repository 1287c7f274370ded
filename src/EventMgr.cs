/*
 * Loads news records from each resource named in NewsDataFiles when Init runs, keyed by their
 * Code, and serves lookups that return null for unknown ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;



public class EventMgr : Manager<EventMgr>
{
	public List<String> NewsDataFiles;
	
	protected Dictionary<int, NewsData> types;
	protected Loader<NewsData> loader;
	
	
	
	protected override void Init()
	{
		types = new Dictionary<int, NewsData>();
		
		Debug.Log("스트립트 초기화 : NewsData");
		
		if (NewsDataFiles != null)
			foreach (string file in NewsDataFiles)
				LoadDataFromResource(file, false);
		
		initialised = true;
		
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
		
	
		
	public virtual void LoadDataFromResource(string dataFile, bool skipDuplicates)
	{
		
		if (loader == null)
			loader = new Loader<NewsData>();
		
		List<NewsData> loadedNews = loader.Load(dataFile);
		
		foreach (NewsData item in loadedNews)
		{
			try
			{
				// A repeated Code throws from Add; Init passes false for skipDuplicates, so a
				// repeat stops loading.
				types.Add(item.Code, item);
			}
			catch (Exception e)
			{
				if (!skipDuplicates)
					throw e;
			}
		}
	}
	
	public virtual NewsData GetData(int id)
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
