/*
 * Holds the state of one board cell and builds or removes the facility anchored on it. SetBuilding
 * (fresh placement) and SetLoadBuilding (restoring from a save) look up the type and level rows,
 * instantiate the matching prefab and copy the level's stats into its CubeCtrl. They then mark the
 * footprint through CubeManager.SetBuildingSize and link the object with UserInfo. Removal runs
 * DeleteBuilding, then CubeManager.DeleteBuildingSize, which calls SetShowBuilding on the anchor
 * cell to reset its fields, settle gold and cash, save, and destroy the building.
 */
using UnityEngine;

public class CubeData : MonoBehaviour {

	public int nCode;
	/// <summary>
	/// Facility level, counted from 1; SetShowBuilding puts it back to 1.
	/// </summary>
	public int level = 1;

	public Transform[] targetTmp;
	/// <summary>
	/// Grid coordinates of this cell; the building's world position is built from them as x*2 and
	/// y*2.
	/// </summary>
	public int x = 0;
	public int y = 0;
	/// <summary>
	/// Key of this cell in CubeManager.CubeList; it is passed to SetBuildingSize, UnderMgr and
	/// WorldMgr so they can find the cell again.
	/// </summary>
	public int Onlyindex;

	public int x_size;
	public int y_size;
	public float Passtime = 0;

	/// <summary>
	/// False while a facility covers this cell; CubeManager also writes it for footprint cells
	/// other than the anchor.
	/// </summary>
	public bool bEmpty = true;

	public GameObject BuildingObj;

	public string stName;
	public GameObject[] BuildingCube;

	public int RepairCost;

	public int nowclean;

	/// <summary>
	/// Floor of this cell: zero or below counts as underground in SetUnderground, and
	/// CubeManager.CheckBuilding compares it with WorldMaxY and with fixed floors.
	/// </summary>
	public int floorCount;

	public bool bConst = false;
	
	void OnLoad() {
		bEmpty = true;
	}

	void Awake() {
		bEmpty = true;
	}
	
	void Start () {
		bEmpty = true;		
		nCode = 0;
		// Sized to the child count, but its entries are left null.
		targetTmp = new Transform[this.transform.childCount];
		
		ShutOffCube();
	}

	public virtual void Init(FacilityData type)
	{
		ShutOffCube();
	}

	public bool IsEmpty() { return bEmpty; }


	
	public void RemoveBuilding()
	{				
	}

	void ShutOffCube()
	{
	}

		/// <summary>
		/// Floors at or below zero turn UnderMgr's underground play on for this cell; higher floors
		/// turn it off.
		/// </summary>
		public void SetUnderground()
		{
			if(floorCount <=0)
			{
				Manager<UnderMgr>.GetInstance().SetUnderPlay(true, Onlyindex);
			}
			else
			{
				Manager<UnderMgr>.GetInstance().SetUnderPlay(false, Onlyindex);
			}
		}

		/// <summary>
		/// Rebuilds a facility from saved data; the saved level is 1-based, as SetBuilding's.
		/// </summary>
		public void SetLoadBuilding(int index, int Level, float passtime, float addtime)
		{	
			FacilityData data = Manager<CubeManager>.GetInstance().GetBuildingTypeData(index);
			FacilityUpgrade updata = Manager<WorldMgr>.GetInstance().FatLevel.transform.GetComponent<FacilityLevelData>().GetLevelUpdata(index);
	
			// Level is used as given here, so it must lie in 1..5 for row Level-1 of the five-row
			// table to exist.
			nCode = index;

			x_size = data.sizeX;
			y_size = data.sizeY;

			this.level = Level;

			if(index == 0)
			{
				ShutOffCube();
			}
			else
			{
				// Cells are two units apart, and adding x_size-1 puts the building midway between
				// its first and last columns: x=3 with x_size=2 gives 7, between the cells at 6
				// and 8.
				Vector3 vec = new Vector3 (x * 2+(x_size-1), y * 2, -2f);
				
				// The prefab slot is code-1 because code 0 means an empty cell and is handled
				// above.
				BuildingObj = Instantiate(BuildingCube[index-1], vec, Quaternion.identity);

				bEmpty = false;
				bConst = true;

				BuildingObj.transform.gameObject.GetComponent<ShopCtrl>().nCubeIndex = nCode;

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().index = nCode;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex = Onlyindex;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().floor = floorCount;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().MaxClean = updata.Level[Level-1].cleanstorage;
				// A restored building starts with full storage whatever was saved; SetBuilding
				// instead accepts a saved amount.
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().NowClean = updata.Level[Level-1].cleanstorage;

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().Happy = updata.Level[Level-1].happy;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().RepairCost = updata.Level[Level-1].repaircost;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostNum = updata.Level[Level-1].costnum;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostTime = updata.Level[Level-1].costtime;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostNumNow = updata.Level[Level-1].costnum;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostNumExpNow = updata.Level[Level-1].costnum;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().Level = Level;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().type = data.type;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().x_size = x_size;

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().Saveper = updata.Level[Level-1].safeprevention;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().SafeAnswer = updata.Level[Level-1].safeanswer;


				// Elapsed time is the saved value plus addtime.
				Passtime = passtime +addtime;
	
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().stName = Manager<StringMgr>.GetInstance().GetFString(data.code);
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().bConst = true;

				// Marks every column of the footprint as occupied, so later placement checks see
				// it.
				Manager<CubeManager>.GetInstance().SetBuildingSize(Onlyindex, x_size, y_size);

				Manager<UserInfo>.GetInstance().AddLinkObj(BuildingObj);

				// Code 2 buildings are also registered with WorldMgr under this cell's key.
				if(index == 2)
				{
					Manager<WorldMgr>.GetInstance().SetElv(Onlyindex, BuildingObj);
				}

			}

			
		}


		public void SetBuilding(int index, int Level, float passtime, int clean)
		{		
			FacilityData data = Manager<CubeManager>.GetInstance().GetBuildingTypeData(index);
			FacilityUpgrade updata = Manager<WorldMgr>.GetInstance().FatLevel.transform.GetComponent<FacilityLevelData>().GetLevelUpdata(index);		
			
			nCode = index;

			x_size = data.sizeX;
			y_size = data.sizeY;

			// A level of 0 is treated as 1, so row Level-1 stays in range.
			if(Level ==0)
				Level =1;
			this.level = Level;

			if(index == 0)
			{
				ShutOffCube();
			}
			else
			{
				Vector3 vec = new Vector3 (x * 2+(x_size-1), y * 2, -2f);
				
				BuildingObj = Instantiate(BuildingCube[index-1], vec, Quaternion.identity);

				bEmpty = false;
				bConst = true;

				BuildingObj.transform.gameObject.GetComponent<ShopCtrl>().nCubeIndex = nCode;

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().index = nCode;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex = Onlyindex;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().floor = floorCount;

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().Level = Level;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().MaxClean = updata.Level[Level-1].cleanstorage;
				// A value of -1 means no saved amount, so storage starts full; any other value,
				// including 0, is taken as the current amount.
				if(clean != -1)
				{
					nowclean = clean;				
					BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().NowClean = nowclean;
				}
				else
				{			
					BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().NowClean = updata.Level[Level-1].cleanstorage;
					nowclean = updata.Level[Level-1].cleanstorage;
				}

				// A nonzero cleannum replaces UserInfo's total rather than adding to it.
				if(updata.Level[Level-1].cleannum != 0)
				{
					Manager<UserInfo>.GetInstance().totalcleannum = updata.Level[Level-1].cleannum;
				}

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().Happy = updata.Level[Level-1].happy;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().RepairCost = updata.Level[Level-1].repaircost;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostNum = updata.Level[Level-1].costnum;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostTime = updata.Level[Level-1].costtime;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostNumNow = updata.Level[Level-1].costnum;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().CostNumExpNow = updata.Level[Level-1].costnum;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().Level = Level;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().type = data.type;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().x_size = x_size;

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().Saveper = updata.Level[Level-1].safeprevention;
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().SafeAnswer = updata.Level[Level-1].safeanswer;


				Passtime = passtime;

				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().stName = Manager<StringMgr>.GetInstance().GetFString(data.code);
				BuildingObj.transform.gameObject.GetComponent<CubeCtrl>().bConst = true;
				
				Manager<CubeManager>.GetInstance().SetBuildingSize(Onlyindex, x_size, y_size);

				Manager<UserInfo>.GetInstance().AddLinkObj(BuildingObj);

				if(index == 2)
				{
					Manager<WorldMgr>.GetInstance().SetElv(Onlyindex, BuildingObj);
				}

			}
		}


		/// <summary>
		/// Lowers the manager's building count and hands the footprint to DeleteBuildingSize, which
		/// calls SetShowBuilding on the anchor; onlyindex is the anchor's key and index is the
		/// facility code.
		/// </summary>
		public void DeleteBuilding(int onlyindex, int index, int getgold = 0,int getcash =0, int outgold=0, int outcash =0)
		{
			bEmpty = false;
			
			Manager<CubeManager>.GetInstance().CubeNowCount--;

			Manager<CubeManager>.GetInstance().DeleteBuildingSize(onlyindex, index, getgold, getcash, outgold, outcash);
		}

		public void SetShowCubeBoard(bool show)
		{
			this.gameObject.GetComponent<Renderer>().enabled = show;
		}

		/// <summary>
		/// Resets this cell to an empty 1x1 level-1 cell and applies each nonzero currency amount
		/// (get adds, out spends). It then saves and destroys the building.
		/// </summary>
		public void SetShowBuilding(int getgold = 0,int getcash =0, int outgold=0, int outcash =0)
		{
			bEmpty = true;
			nCode = 0;

			x_size = 1 ;
			y_size = 1;

			Passtime =0;
			stName = string.Empty;

			RepairCost = 0;
			level = 1;
			nowclean = 0;

			if(getgold != 0)
			{
				Manager<UserInfo>.GetInstance().GetGold(getgold);
			}

			if(getcash != 0)
			{
				Manager<UserInfo>.GetInstance().GetCash(getcash);
			}

			if(outgold != 0)
			{
				Manager<UserInfo>.GetInstance().UseGold(outgold);
			}

			if(outcash != 0)
			{
				Manager<UserInfo>.GetInstance().UseCash(outcash);
			}




			// Runs after the reset, so SaveConstStateOne receives this cell in its emptied state;
			// the object is unlinked before it is destroyed.
			Manager<DataMgr>.GetInstance().SaveConstStateOne(this);
			Manager<UserInfo>.GetInstance().DelLinkObj(BuildingObj);
			Destroy(BuildingObj);

		}

		/// <summary>
		/// Places facility code 3 at level 1 with no elapsed time and full storage (-1).
		/// </summary>
		public void SetConst()
		{
			SetBuilding(3, 1, 0f, -1);
		}
}
