/*
 * Shows up to four event markers, the child objects named "1" to "4". SetEvent(0) hides all of
 * them and marks the panel empty, while SetEvent(n) shows child n and marks it not empty.
 */
using UnityEngine;

public class EventPanelCtrl : MonoBehaviour
{
    public Transform[] targetTmp;

    public int x_size = 0;
    public bool bEmpty = true;

    void Start()
    {
        x_size = 0;
        bEmpty = true;
        // The array is sized by child count and ShutOffCube fills slots 0 to 3 by name, so at
        // least four children are needed; the hide loop walks every slot.
        targetTmp = new Transform[this.transform.childCount];

        ShutOffCube();
    }

    void Update()
    {
    }


    void ShutOffCube()
    {
        targetTmp[0] = this.transform.FindChild("1");
        targetTmp[1] = this.transform.FindChild("2");
        targetTmp[2] = this.transform.FindChild("3");
        targetTmp[3] = this.transform.FindChild("4");

        for (int i = 0; i < this.transform.childCount; i++)
        {
            targetTmp[i].gameObject.SetActive(false);
        }
    }

    public void DeleteAllEvent()
    {
    }

    public void SetEvent(int index)
    {
        if(index == 0)
        {
            ShutOffCube();
            bEmpty = true;
        }
        else
        {
            // The index is 1-based, so SetEvent(2) shows targetTmp[1], the child named "2", and
            // the other markers keep their state.
            targetTmp[index-1].gameObject.SetActive(true);
            bEmpty = false;
        }
    }
}
