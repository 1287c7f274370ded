/*
 * Per-facility level table: CubeData copies one LevelUpTable row's costs, storage, safety and
 * happiness values into the building's CubeCtrl.
 */
using UnityEngine;
using System;

[Serializable]
public class FacilityUpgrade
{
	public int code;
	public int MaxLevel;

	/// <summary>
	/// Five level rows; SetBuilding and SetLoadBuilding read row Level-1.
	/// </summary>
	public LevelUpTable[] Level = new LevelUpTable[5];

}

public struct LevelUpTable
{
	public int level;
	public int costnum;
	public int costtime;
	public int repaircost;
	public int cleannum;
	public int cleanstorage;	
	public int safeprevention;
	public int safeanswer;
	public int happy;

	public int upgradetime;
	public int upgradegold;

	/// <summary>
	/// The userp, addp and perc arguments are accepted but not stored.
	/// </summary>
	public LevelUpTable(int Lv,int costn,int costt, int repac, int userp, int addp, int perc, int cleannm, int cleanst,int safepre,int safean, int happ, int upgti, int upgg)
	{
		level = Lv;
		costnum = costn;
		costtime = costt;
		repaircost = repac;
		cleannum = cleannm;
		cleanstorage = cleanst;
		safeprevention = safepre;
		safeanswer = safean;
		happy = happ;
		upgradetime = upgti;
		upgradegold = upgg;
	}
}
