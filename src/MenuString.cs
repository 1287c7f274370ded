/*
 * Fills menu Text labels with strings looked up by fixed id from the StringMgr singleton, doing so
 * only when the language index is not 1. Each array slot is bound to one id, so the meaning of
 * every slot depends on how the MenuText array is ordered.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuString : Manager<MenuString> {
	
	/// <summary>
	/// The indices are positional: reordering or resizing this array in the inspector changes which
	/// label receives which string.
	/// </summary>
	public Text[] MenuText;	// 텍스트

	public void SetMenuString() {
		// When nLangIndex is 1, the empty else branch runs and every label keeps whatever text it
		// already had.
		if (Manager<StringMgr>.GetInstance().nLangIndex != 1) {
			// MenuText needs at least 51 entries because index 50 is written. A shorter array
			// throws IndexOutOfRangeException partway through, leaving the earlier labels already
			// updated.
			MenuText [0].text = Manager<StringMgr>.GetInstance ().GetString (100);
			// Slots 1, 4, 20, 22, 23 and 36 are never assigned here, so their text stays as set
			// elsewhere.
			MenuText [2].text = Manager<StringMgr>.GetInstance().GetString(6);
			MenuText [3].text = Manager<StringMgr> .GetInstance ().GetString (97);
			// Several slots share one string id: 3 and 5 both take 97, 21 and 25 take 22, and 30
			// and 31 take 153.
			MenuText [5].text = Manager<StringMgr> .GetInstance ().GetString (97);
			MenuText [6].text = Manager<StringMgr> .GetInstance ().GetString (96);
			MenuText [7].text = Manager<StringMgr> .GetInstance ().GetString (94);
			MenuText [8].text = Manager<StringMgr>.GetInstance ().GetString (95);
			MenuText [9].text = Manager<StringMgr>.GetInstance ().GetString (93);
			MenuText [10].text = Manager<StringMgr>.GetInstance ().GetString (52);
			MenuText [11].text = Manager<StringMgr>.GetInstance ().GetString (53);
			MenuText [12].text = Manager<StringMgr>.GetInstance ().GetString (54);
			MenuText [13].text = Manager<StringMgr>.GetInstance ().GetString (55);
			MenuText [14].text = Manager<StringMgr>.GetInstance ().GetString (60);
			MenuText [15].text = Manager<StringMgr>.GetInstance ().GetString (58);
			MenuText [16].text = Manager<StringMgr>.GetInstance ().GetString (56);
			MenuText [17].text = Manager<StringMgr>.GetInstance ().GetString (57);
			MenuText [18].text = Manager<StringMgr>.GetInstance ().GetString (62);
			MenuText [19].text = Manager<StringMgr>.GetInstance ().GetString (69);	// 가방
			MenuText [21].text = Manager<StringMgr>.GetInstance ().GetString (22);
			MenuText [24].text = Manager<StringMgr>.GetInstance ().GetString (244);
			MenuText [25].text = Manager<StringMgr>.GetInstance ().GetString (22);
			MenuText [26].text = Manager<StringMgr>.GetInstance ().GetString (174);
			MenuText [27].text = Manager<StringMgr>.GetInstance ().GetString (175);
			MenuText [28].text = Manager<StringMgr>.GetInstance ().GetString (173);
			MenuText [29].text = Manager<StringMgr>.GetInstance ().GetString (170);
			MenuText [30].text = Manager<StringMgr>.GetInstance ().GetString (153);
			MenuText [31].text = Manager<StringMgr>.GetInstance ().GetString (153);
			MenuText [32].text = Manager<StringMgr>.GetInstance ().GetString (5);
			MenuText [33].text = Manager<StringMgr>.GetInstance ().GetString (92);
			MenuText [34].text = Manager<StringMgr>.GetInstance ().GetString (89);
			MenuText [35].text = Manager<StringMgr>.GetInstance ().GetString (90);
			MenuText [37].text = Manager<StringMgr>.GetInstance ().GetString (91);
			MenuText [38].text = Manager<StringMgr> .GetInstance ().GetString (71);
			MenuText [39].text = Manager<StringMgr> .GetInstance ().GetString (74);
			MenuText [40].text = Manager<StringMgr> .GetInstance ().GetString (70);
			MenuText [41].text = Manager<StringMgr>.GetInstance ().GetString (72);
			MenuText [42].text = Manager<StringMgr>.GetInstance ().GetString (77);
			MenuText [43].text = Manager<StringMgr>.GetInstance ().GetString (81);
			MenuText [44].text = Manager<StringMgr>.GetInstance ().GetString (75);
			MenuText [45].text = Manager<StringMgr>.GetInstance ().GetString (246);
			// Slots 46 to 48 reuse ids 55, 56 and 57, the same strings given to slots 13, 16 and
			// 17.
			MenuText [46].text = Manager<StringMgr>.GetInstance ().GetString (55);
			MenuText [47].text = Manager<StringMgr>.GetInstance ().GetString (56);
			MenuText [48].text = Manager<StringMgr>.GetInstance ().GetString (57);
			MenuText [49].text = Manager<StringMgr>.GetInstance ().GetString (204);
			MenuText [50].text = Manager<StringMgr>.GetInstance ().GetString (247);
		} else {
			
		}
	}
}
