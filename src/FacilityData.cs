/*
 * Serializable definition of one facility type, stored in CubeManager's type table under code.
 * When placing a building, CubeData reads code, type and the footprint sizes from it.
 */
using UnityEngine;
using System;

[Serializable]
public  class FacilityData
{
	public FacilityData(){}
	
	/// <summary>
	/// Key in CubeManager's type table; it is also passed to StringMgr.GetFString to get the
	/// building's name.
	/// </summary>
	public virtual int code { get; set; }
	
	public virtual int type { get; set; }
	public virtual int subtype { get; set; }
	
	/// <summary>
	/// Footprint size: sizeX counts columns, each a key step of 22 in CubeList, and sizeY counts
	/// cells along y, each a step of 1.
	/// </summary>
	public virtual int sizeX { get; set; }
	public virtual int sizeY { get; set; }
	
	public virtual int userlv { get; set; }
	public virtual int StartNum { get; set; }
	public virtual int Addlv { get; set; }
	
	public virtual int buildType { get; set; }
	public virtual int buildgold { get; set; }
	public virtual int buildgoldPlus { get; set; }
	public virtual int buildtime { get; set; }
	public virtual int userperson { get; set; }
	public virtual int Addperson { get; set; }
	public virtual int PlusCombo1 { get; set; }
	public virtual int PlusCombo2 { get; set; }
	public virtual int PlusCombo3 { get; set; }
	public virtual int PlusCombo4 { get; set; }
	public virtual int PlusCombo5 { get; set; }
	public virtual int MinusCombo1 { get; set; }
	public virtual int MinusCombo2 { get; set; }
	public virtual int MinusCombo3 { get; set; }
	public virtual int MinusCombo4 { get; set; }
	public virtual int MinusCombo5 { get; set; }
	public virtual int BestLine1 { get; set; }
	public virtual int BestLine2 { get; set; }
	public virtual int BestLine3 { get; set; }
	public virtual int BestLine4 { get; set; }
	public virtual int BestLine5 { get; set; }
	public virtual int Updata { get; set; }
	public virtual int AddOption { get; set; }
	
}
