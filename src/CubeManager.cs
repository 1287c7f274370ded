/*
 * Keeps the facility type definitions loaded from data files and the board's cell objects, and
 * coordinates placing, checking and removing buildings across cells. Cells are stored in CubeList
 * by key, and the code treats a key step of 22 as one column along x, a step of 1 as one cell
 * along y, and keys of 330 or more as off the board. CreateBuilding and LoadBuilding check that
 * the target columns are free before delegating to CubeData, which calls back into
 * SetBuildingSize. DelBuilding goes through CubeData.DeleteBuilding to reach DeleteBuildingSize.
 * CheckBuilding offers placement outlines through WorldMgr.SetSelectLine, and the nearest-object
 * queries search UserInfo's linked buildings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;



public class CubeManager : Manager<CubeManager>
{

	/// <summary>
	/// Resource names read by Init; each is parsed into types, and a code repeated across them
	/// throws.
	/// </summary>
	public List<String> FacilityDataFiles;

	protected Dictionary<int, FacilityData> types;
	protected Loader<FacilityData> loader;

	protected Dictionary<int, CubeData> cubes;
	protected List<CubeData> cubesInProgress;

	public GameObject cubePrefab;

	public GameObject SelectLinePrefab;

	public Dictionary<int,GameObject> CubeList;

	/// <summary>
	/// Number of placed buildings: raised here before each SetBuilding or SetLoadBuilding call and
	/// lowered in CubeData.DeleteBuilding.
	/// </summary>
	public int CubeNowCount;
	/// <summary>
	/// Scratch field holding the last squared distance computed by the nearest-object queries.
	/// </summary>
	float dist;


	/// <summary>
	/// Data files load here, so types is filled before any lookup through GetBuildingTypeData;
	/// initialised is set only after loading finishes without throwing.
	/// </summary>
	protected override void Init()
	{
		types = new Dictionary<int, FacilityData>();
		cubes = new Dictionary<int, CubeData>();


		cubesInProgress = new List<CubeData>();



		CubeList = new Dictionary<int,GameObject>(); 

		CubeNowCount = 0;

		Debug.Log("스트립트 초기화 : FacilityData");

		if (FacilityDataFiles != null)
			foreach (string file in FacilityDataFiles)
				LoadCubeDataFromResource(file, false);

		initialised = true;

	}

	void Start()
	{

	}

	void Update()
	{
	}


	public virtual void AddCube(int index, GameObject cube)
	{
		CubeList.Add(index,cube);
	}

	/// <summary>
	/// Walks keys 0 to Count-1, so it expects CubeList keys to run contiguously from 0.
	/// </summary>
	public virtual void ShutoffAllCube()
	{
		for(int i=0; i<CubeList.Count; i++)
		{
			CubeList[i].SetActive(false);
		}
	}

	/// <summary>
	/// The indexer throws for a missing key before the null test runs.
	/// </summary>
	public virtual GameObject GetCubeData(int index)
	{
		if(CubeList[index].gameObject != null)
		{
			return CubeList[index].gameObject;
		}
	
		return null;
		
	}

	public virtual int GetCubeListCount()
	{
		return CubeList.Count;
	}

	/// <summary>
	/// Builds only when index is a CubeList key. For an empty anchor, each of the buildsize columns
	/// starting at index must be on the board and empty: index 45 with buildsize 2 checks 45 and
	/// 67, and the method returns without building if either is occupied or is 330 or more. An
	/// occupied anchor skips the check and builds at once. A nowclean of -1 means full storage.
	/// </summary>
	public virtual void CreateBuilding(int CubeCode, int index, int Level, float passtime, int nowclean)
	{
		bool bBlocked = false;

		if(CubeList.ContainsKey(index))
		{		
			if(CubeList[index].GetComponent<CubeData>().bEmpty)
			{
				int ListCount = 330;
				for(int i=0; i<Manager<WorldMgr>.GetInstance().buildsize; i++)
				{
					if(index + i * 22 < ListCount)
					{
						if(!CubeList[index + i * 22].GetComponent<CubeData>().bEmpty)
						{
							bBlocked = true;
							return;
						}
					}
					else
					{
						bBlocked = true;
						return;
					}
				}

				if(!bBlocked)
				{
					CubeNowCount++;
					CubeList[index].GetComponent<CubeData>().SetBuilding(CubeCode, Level, passtime, nowclean);
				}
			}
			else
			{
				CubeNowCount++;
				CubeList[index].GetComponent<CubeData>().SetBuilding(CubeCode, Level, passtime, nowclean);

			}
		}
	}

	/// <summary>
	/// Uses the same column check as CreateBuilding, but restores through SetLoadBuilding with
	/// addtime added to the elapsed time.
	/// </summary>
	public virtual void LoadBuilding(int CubeCode, int index, int Level, float passtime, float addtime)
	{
		bool bBlocked = false;
		
		if(CubeList.ContainsKey(index))
		{		
			if(CubeList[index].GetComponent<CubeData>().bEmpty)
			{
				int ListCount = 330;
				for(int i=0; i<Manager<WorldMgr>.GetInstance().buildsize; i++)
				{
					if(index + i * 22 < ListCount)
					{
						if(!CubeList[index + i * 22].GetComponent<CubeData>().bEmpty)
						{
							bBlocked = true;
							return;
						}
					}
					else
					{
						bBlocked = true;

						return;
					}
				}
				
				if(!bBlocked)
				{
					CubeNowCount++;
					CubeList[index].GetComponent<CubeData>().SetLoadBuilding(CubeCode, Level, passtime, addtime);
				}
			}
			else
			{
				CubeNowCount++;
				CubeList[index].GetComponent<CubeData>().SetLoadBuilding(CubeCode, Level, passtime, addtime);
				
			}
		}
	}

	/// <summary>
	/// Places the code-3 structure only on an empty cell, with no column check.
	/// </summary>
	public virtual void CreateConst(int index)
	{
		if(CubeList.ContainsKey(index))
		{
			if(CubeList[index].GetComponent<CubeData>().bEmpty)
			{
				CubeList[index].GetComponent<CubeData>().SetConst();
			}
		}
	}

	/// <summary>
	/// Offers placement outlines next to the cell at index for the building code selected in
	/// WorldMgr; it offers nothing when index is not in CubeList.
	/// </summary>
	public virtual void CheckBuilding(int index)
	{
		int ListCount = 330;
		
		if(CubeList.ContainsKey(index))
		{		
			
			// A code-2 selection beside a code-2 cell offers the cell one step up in y (index+1)
			// when this floor is below WorldMaxY, and the cell below (index-1) when this floor is
			// above -1, each only if that cell is empty.
			if(CubeList[index].GetComponent<CubeData>().nCode == 2 && Manager<WorldMgr>.GetInstance().GetSelectCode()==2)
			{
				if(index + 1 < ListCount)
				{
					if(CubeList[index].GetComponent<CubeData>().floorCount < Manager<UserInfo>.GetInstance().WorldMaxY)
					{
						if(CubeList[index + 1].GetComponent<CubeData>().bEmpty)
						{
							Manager<WorldMgr>.GetInstance().SetSelectLine(CubeList[index+1].GetComponent<CubeData>().x, CubeList[index+1].GetComponent<CubeData>().y,Manager<WorldMgr>.GetInstance().buildsize,Manager<WorldMgr>.GetInstance().buildsizeY, CubeList[index+1].GetComponent<CubeData>().Onlyindex);						
						}
					}
				}
			
				if(index -1 > -1)
				{
					if(CubeList[index].GetComponent<CubeData>().floorCount > -1)
					{
						if(index -1 > -1)
						{
							if(CubeList[index-1].GetComponent<CubeData>().bEmpty)
							{
								Manager<WorldMgr>.GetInstance().SetSelectLine(CubeList[index-1].GetComponent<CubeData>().x, CubeList[index-1].GetComponent<CubeData>().y,Manager<WorldMgr>.GetInstance().buildsize,Manager<WorldMgr>.GetInstance().buildsizeY, CubeList[index-1].GetComponent<CubeData>().Onlyindex);
							}
						}
					}
				}
			
				
			}
			else
			{
				// For other cases, floors above WorldMaxY are refused, and selected codes 2, 47
				// and 30 may start only from floors 1, 20 and -1 respectively.
				if(CubeList[index].GetComponent<CubeData>().floorCount > Manager<UserInfo>.GetInstance().WorldMaxY)
				{
					return;
				}

				if(Manager<WorldMgr>.GetInstance().GetSelectCode()==2)
				{
					if(CubeList[index].GetComponent<CubeData>().floorCount != 1)
					{
						return;
					}
				}

				if(Manager<WorldMgr>.GetInstance().GetSelectCode()==47)
				{
					if(CubeList[index].GetComponent<CubeData>().floorCount != 20)
					{
						return;
					}
				}

				if(Manager<WorldMgr>.GetInstance().GetSelectCode()==30)
				{
					if(CubeList[index].GetComponent<CubeData>().floorCount != -1)
					{
						return;
					}
				}

				// Only an occupied cell gets neighbours offered; an empty one returns.
				if(!CubeList[index].GetComponent<CubeData>().bEmpty)
				{
					// On the right side, the buildsize columns after index must stay under 330:
					// index 50 with buildsize 2 needs 94 < 330 and inspects 72 and 94.
					if(index + 22 * Manager<WorldMgr>.GetInstance().buildsize < ListCount)
					{
						int cHeight=0;
						int cWidth = 0;
						int cBottom = 0;
						
						for(int i=0; i<Manager<WorldMgr>.GetInstance().buildsize; i++)
						{
							
							// cWidth counts columns whose cell is at y 0 or has the cell at
							// nYindex-1 occupied, cHeight counts those of them whose cell is
							// empty, and cBottom counts columns whose cell buildsizeY-1 further
							// along y is empty.
							int nYindex = index + 22 * (i+1);
							
							if(CubeList[nYindex].GetComponent<CubeData>().y >0)
							{
								if(!CubeList[nYindex-1].GetComponent<CubeData>().bEmpty)
								{
									cWidth++;
									if(CubeList[nYindex].GetComponent<CubeData>().bEmpty)
									{
										cHeight++;
									}
								}
								
								if(CubeList[nYindex+(Manager<WorldMgr>.GetInstance().buildsizeY-1)].GetComponent<CubeData>().bEmpty)
								{
									cBottom ++;
								}
							}
							else
							{
								if(CubeList[nYindex+(Manager<WorldMgr>.GetInstance().buildsizeY-1)].GetComponent<CubeData>().bEmpty)
								{
									cBottom ++;
								}
								
								cWidth++;
								if(CubeList[nYindex].GetComponent<CubeData>().bEmpty)
								{
									cHeight++;
								}
							}
						}

						// Offered only when every column passed both the height and the bottom
						// test; cWidth cannot exceed buildsize, because the loop runs buildsize
						// times.
						if(cHeight >= Manager<WorldMgr>.GetInstance().buildsize &  cWidth <= Manager<WorldMgr>.GetInstance().buildsize && cBottom >= Manager<WorldMgr>.GetInstance().buildsize)
						{
							if(CubeList[index+22].GetComponent<CubeData>().bEmpty)
							{
								Manager<WorldMgr>.GetInstance().SetSelectLine(CubeList[index+22].GetComponent<CubeData>().x, CubeList[index+22].GetComponent<CubeData>().y,Manager<WorldMgr>.GetInstance().buildsize,Manager<WorldMgr>.GetInstance().buildsizeY, CubeList[index+22].GetComponent<CubeData>().Onlyindex);								
							}
						}
					}
					// The left side mirrors the right: it inspects the buildsize columns before
					// index and offers the outline at index-22*buildsize, so the building would
					// end next to this one.
					if(index - 22 * Manager<WorldMgr>.GetInstance().buildsize > -1)
					{
						int cHeight=0;
						int cWidth = 0;
						int cBottom = 0;
						
						for(int i=0; i<Manager<WorldMgr>.GetInstance().buildsize; i++)
						{
							
							int nYindex = index - 22 * (i+1);
							
							if(CubeList[nYindex].GetComponent<CubeData>().y >0)
							{
								if(!CubeList[nYindex-1].GetComponent<CubeData>().bEmpty)
								{
									cWidth++;
									if(CubeList[nYindex].GetComponent<CubeData>().bEmpty)
									{
										cHeight++;
									}
								}
								
								if(CubeList[nYindex+(Manager<WorldMgr>.GetInstance().buildsizeY-1)].GetComponent<CubeData>().bEmpty)
								{
									cBottom ++;
								}
							}
							else
							{
								if(CubeList[nYindex+(Manager<WorldMgr>.GetInstance().buildsizeY-1)].GetComponent<CubeData>().bEmpty)
								{
									cBottom ++;
								}
								
								cWidth++;
								if(CubeList[nYindex].GetComponent<CubeData>().bEmpty)
								{
									cHeight++;
								}
							}
						}

						if(cHeight >= Manager<WorldMgr>.GetInstance().buildsize &  cWidth <= Manager<WorldMgr>.GetInstance().buildsize && cBottom >= Manager<WorldMgr>.GetInstance().buildsize)
						{
						Manager<WorldMgr>.GetInstance().SetSelectLine(CubeList[index - 22 * Manager<WorldMgr>.GetInstance().buildsize].GetComponent<CubeData>().x, CubeList[index - 22 * Manager<WorldMgr>.GetInstance().buildsize].GetComponent<CubeData>().y,Manager<WorldMgr>.GetInstance().buildsize,Manager<WorldMgr>.GetInstance().buildsizeY, CubeList[index - 22 * Manager<WorldMgr>.GetInstance().buildsize].GetComponent<CubeData>().Onlyindex);
						}
					}
				}
				else
				{
					return;
				}
				
				
			}
		}		
		
		
	}
	




	/// <summary>
	/// True only for a type code loaded from the data files.
	/// </summary>
	public virtual bool CanBuildBuilding(int buildingTypeId)
	{
		if(types.ContainsKey(buildingTypeId))
		{
		}
		else
		{
			return false;
		}
		
		return true;
	}
	
	public virtual bool CanBuildBuilding(CubeData building)
	{
		return true;
	}

	/// <summary>
	/// Creates a new cell from cubePrefab, runs its Init with the registered definition for
	/// data.code, and keeps it in cubesInProgress.
	/// </summary>
	public virtual void CreateAndLoadCube(FacilityData data)
	{
		GameObject obj = GameObject.Instantiate(cubePrefab);
		
		CubeData cube = obj.GetComponent<CubeData>();
		
		cube.Init(GetBuildingTypeData(data.code));
		
		cubesInProgress.Add(cube);

	}



	/// <summary>
	/// Dictionary.Add throws on a repeated code. With skipDuplicates the first definition is kept
	/// and loading continues; otherwise the exception propagates and loading stops.
	/// </summary>
	public virtual void LoadCubeDataFromResource(string dataFile, bool skipDuplicates)
	{
		
		if (loader == null)
			loader = new Loader<FacilityData>();

		List<FacilityData> facilities = loader.Load(dataFile);

		foreach (FacilityData item in facilities)
		{
			try
			{
				types.Add(item.code, item);
			}
			catch (Exception e)
			{
				if (!skipDuplicates)
					throw e;
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown code, so callers that read sizeX or sizeY from the result need a
	/// loaded code.
	/// </summary>
	public virtual FacilityData GetBuildingTypeData(int id)
	{
		if (types.ContainsKey(id))
		{
			return types[id];
		}
		
		return null;
	}

	public virtual int GetBuildingDataCount()
	{
		return types.Count();
	}

	public virtual void RemoveCubeList()
	{
		CubeList.Clear();
	}

	/// <summary>
	/// For each of x_size columns, marks the anchor-row cell and the cell y_size-1 steps along y as
	/// occupied, stores the size on the former and hides its board. It also turns UnderMgr play off
	/// for both cells. Example: index 45 with a 2x2 footprint gives cells 45, 46, 67 and 68.
	/// </summary>
	public virtual void SetBuildingSize(int index, int x_size, int y_size)
	{
		if(CubeList.ContainsKey(index))
		{
			
			Debug.Log("SetBuildingSize index : "+ index);
			Debug.Log("SetBuildingSize  1");
			for(int i=0; i<x_size; i++)			
			{
				CubeList[index + i * 22].GetComponent<CubeData>().bEmpty = false;
				CubeList[index + i * 22].GetComponent<CubeData>().x_size = x_size;
				CubeList[index + i * 22].GetComponent<CubeData>().y_size = y_size;
				
				CubeList[index + i * 22 + (y_size -1)].GetComponent<CubeData>().bEmpty = false;
				
				CubeList[index + i * 22].GetComponent<CubeData>().SetShowCubeBoard(false);
				
				Manager<UnderMgr>.GetInstance().SetUnderPlay(false, index + i * 22);
				Manager<UnderMgr>.GetInstance().SetUnderPlay(false, index + i * 22 + (y_size -1));
				
			}
			Debug.Log("SetBuildingSize  2");
		}
	}

	/// <summary>
	/// Reverses SetBuildingSize for the type's footprint. Here index is a facility code and must be
	/// loaded, because its sizes are read from the lookup result. Only the first column's anchor
	/// cell runs SetShowBuilding, so currency changes and saving happen once.
	/// </summary>
	public virtual void DeleteBuildingSize(int onlyindex, int index , int getgold=0, int getcash=0, int outgold = 0, int outcash =0)
	{
		int sizeX=0;
		int sizeY=0;
		Debug.Log("onlyindex : "+ onlyindex + "  index : " + index + "  1");
		if(CubeList.ContainsKey(onlyindex))
		{
			FacilityData data = Manager<CubeManager>.GetInstance().GetBuildingTypeData(index);
			Debug.Log("onlyindex : "+ onlyindex + "  index : " + index + "  2");
			sizeX = data.sizeX;
			sizeY = data.sizeY;
			for(int i=0; i<sizeX; i++)			
			{
				if(i ==0)
				{
					CubeList[onlyindex + i * 22].GetComponent<CubeData>().SetShowBuilding( getgold,  getcash,  outgold, outcash);
				}
			Debug.Log("onlyindex : "+ onlyindex + "  index : " + index + "  3");

				CubeList[onlyindex + i * 22 + (sizeY-1)].GetComponent<CubeData>().bEmpty = true;
				Debug.Log("onlyindex : "+ onlyindex + "  index : " + index + "  4");
				CubeList[onlyindex + i * 22].GetComponent<CubeData>().bEmpty = true;
				Debug.Log("onlyindex : "+ onlyindex + "  index : " + index + "  5");
				
				Manager<UnderMgr>.GetInstance().SetUnderPlay(true, onlyindex + i * 22);
				Debug.Log("onlyindex : "+ onlyindex + "  index : " + index + "  6");

				Manager<UnderMgr>.GetInstance().SetUnderPlay(true, onlyindex + i * 22 + (sizeY-1));
				Debug.Log("onlyindex : "+ onlyindex + "  index : " + index + "  7");


			}
		}
		
		
	}

	/// <summary>
	/// Entry point for removal; does nothing when onlyindex is not a CubeList key.
	/// </summary>
	public virtual void DelBuilding(int onlyindex, int index, int getgold=0, int getcash=0, int outgold = 0, int outcash =0)
	{
		if(CubeList.ContainsKey(onlyindex))
		{
			CubeList[onlyindex].GetComponent<CubeData>().DeleteBuilding( onlyindex,  index,  getgold,  getcash,  outgold,  outcash);
		}
	}

	public virtual void CheckBuildingSize()
	{
	}

	/// <summary>
	/// Compares squared distances, which rank candidates the same way true distances would without
	/// a square root; returns null when no linked object is on that floor.
	/// </summary>
	public virtual GameObject GetNearCubeData(Vector3 vNowPoint, int floor)
	{
		float minDist = Mathf.Infinity;


		GameObject selobj = null;

		foreach (GameObject testobj in Manager<UserInfo>.GetInstance().LinkedObj)
		{
			if(testobj.GetComponent<CubeCtrl>().floor != floor)
				continue;

			Vector3 dir = testobj.transform.position;
			dist = (dir-vNowPoint).sqrMagnitude;

			if(dist < minDist)
			{
				minDist = dist;

				selobj = testobj.gameObject;
			}
		}


		return selobj;
	}


	/// <summary>
	/// Same search, limited to objects whose CubeCtrl.code is 2.
	/// </summary>
	public virtual GameObject GetNearElv(Vector3 vNowPoint, int floor)
	{
		float minDist = Mathf.Infinity;
		
		
		GameObject selobj = null;

		foreach (GameObject testobj in Manager<UserInfo>.GetInstance().LinkedObj)
		{
			if(testobj.GetComponent<CubeCtrl>().floor != floor)
				continue;
				
			if(testobj.GetComponent<CubeCtrl>().code != 2)
				continue;

			Vector3 dir = testobj.transform.position;
			dist = (dir-vNowPoint).sqrMagnitude;
			
			if(dist < minDist)
			{
				minDist = dist;
				
				selobj = testobj.gameObject;
			}
		}
		
		
		return selobj;
	}
}
