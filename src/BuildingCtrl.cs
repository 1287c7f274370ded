/*
 * Draws the selection outline and sets the click collider of a placed building. Start finds eight
 * named child outlines and stores them in SelectLine; SetSize then shows the one outline that
 * matches the building's width and fits the BoxCollider to its width and height.
 */
using UnityEngine;

public class BuildingCtrl : MonoBehaviour {

    public Transform[] SelectLine;

    public int Onlyindex;

	// Use this for initialization
	void Start () {
        // SelectLine must already hold at least eight slots, because these assignments fill
        // indices 0 to 7 and do not resize the array.
        SelectLine[0] = this.transform.FindChild("SelectLine1");
        SelectLine[1] = this.transform.FindChild("SelectLine2");
        SelectLine[2] = this.transform.FindChild("SelectLine3");
        SelectLine[3] = this.transform.FindChild("SelectLine4");
        SelectLine[4] = this.transform.FindChild("SelectLinea");
        SelectLine[5] = this.transform.FindChild("SelectLineb");
        SelectLine[6] = this.transform.FindChild("SelectLinec");
        SelectLine[7] = this.transform.FindChild("SelectLined");
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
        }
	}

    public void SetOnlyindex(int index)
    {
        Onlyindex = index;
    }

    public int GetOnlyindex()
    {
        return Onlyindex;
    }


    public void SetSize(int x_size, int y_size)
    {
        for (int i = 0; i < 8; ++i)
        {
            SelectLine[i].gameObject.SetActive(false);
        }
        // x_size must be 1 to 8. For example, x_size 6 shows SelectLine[5], and the collider
        // becomes (6-4)*2 = 4 wide and 2*y_size tall, centred at height y_size-1.
        SelectLine[x_size - 1].gameObject.SetActive(true);
        if (x_size > 4)
        {
            x_size -= 4;
        }

        GetComponent<BoxCollider>().size = new Vector2(x_size * 2 , 2 * y_size);
        GetComponent<BoxCollider>().center = new Vector2(0f, y_size - 1);
    }
}
