/*
 * Holds a single appearance index, which defaults to 0 and has no behaviour attached.
 */
using UnityEngine;

public class NPCAppearData : MonoBehaviour {

    public int nAppearIndex = 0;



}
