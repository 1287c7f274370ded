using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level table: one FacilityUpgrade per facility code, read from LevelDataFiles in Awake.
/// </summary>
public class FacilityLevelData : MonoBehaviour {

	public List<string> LevelDataFiles;
	Dictionary<int, FacilityUpgrade> types = new Dictionary<int, FacilityUpgrade>();

	void Awake() {
		foreach(string dataFile in LevelDataFiles) {
			foreach(FacilityUpgrade data in new Loader<FacilityUpgrade>().Load(dataFile)) {
				types.Add(data.code, data);
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown code.
	/// </summary>
	public FacilityUpgrade GetLevelUpdata(int code) {
		FacilityUpgrade data;
		types.TryGetValue(code, out data);
		return data;
	}
}
