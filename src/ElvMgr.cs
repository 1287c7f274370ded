/*
 * Manager declaring a public jagged ElvMap of objects; its Init does no setup.
 */
using UnityEngine;


public class ElvMgr : Manager<ElvMgr>
{

	

	public GameObject[][] ElvMap;


	protected override void Init()
	{
		



	}



}
