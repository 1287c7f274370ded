/*
 * Drives an elevator's two doors through a state machine polled in Update. ELEV_OPEN slides the
 * doors apart, ELEV_WAIT holds them about half a game-second, ELEV_CLOSE slides them shut, and
 * ELEV_TRANS returns to ELEV_READY. The movement runs in coroutines started by name; each waits
 * 0.1 s, moves the doors one slerp step, and changes state once door 0 passes a threshold. Other
 * code enters the cycle through SetElvState, and bFull is set while waiting or closing and cleared
 * in READY.
 */
using UnityEngine;
using System.Collections;

public class ElevatorCtrl : MonoBehaviour
{
    public enum ElvState { 
        ELEV_STOP, ELEV_OPEN, ELEV_CLOSE, ELEV_READY, ELEV_TRANS, ELEV_WAIT
    }

    private Transform tr;
    public GameObject endpoint;
    public Transform endtr;

    public float ElvSpeed;
    public GameObject[] ElvDoor;
    public ElevatorCtrl.ElvState mElvState;
    public Vector3[] OpenInterval;
    public Vector3[] movDir;
    public float moveSpeed;
    public float timedelta;
    public float timedelta_tmp;

    public int VisitorCount;
    public int VisitorMaxCount = 8;

    public int respowntime;

    public bool bFull;

    void Start()
    {
        mElvState = ElvState.ELEV_READY;
    }

    public void SetElvState(ElvState state)
    {
        mElvState = state;
    }

	void Update ()
    {
        // Frame time scaled by game speed, which the coroutines use as their slerp fraction.
        timedelta = Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
        if(mElvState == ElvState.ELEV_OPEN)
        {
            // Opening first stops any close coroutine. A new OpenElevator starts on every frame in
            // this state, and each moves the doors once after its 0.1 s delay.
            StopCoroutine("CloseElevator");
            StartCoroutine("OpenElevator");
            timedelta_tmp = 0;
        }

        if (mElvState == ElvState.ELEV_CLOSE)
        {
            StopCoroutine("OpenElevator");
            StartCoroutine("CloseElevator");
            timedelta_tmp = 0;
            bFull = true;
        }


        if (mElvState == ElvState.ELEV_STOP)
        {
            StopCoroutine("OpenElevator");
            StopCoroutine("CloseElevator");
        }

        if (mElvState == ElvState.ELEV_WAIT)
        {
            StopCoroutine("OpenElevator");
            StopCoroutine("CloseElevator");

            // Scaled by game speed, so at GameSpeed 2 the 0.5 threshold is reached after 0.25 real
            // seconds.
            timedelta_tmp += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
            if(timedelta_tmp >= 0.5f)
            {
                bFull = true;
                mElvState = ElvState.ELEV_CLOSE;
            }
        }

        if (mElvState == ElvState.ELEV_TRANS)
        {
            StopCoroutine("OpenElevator");
            StopCoroutine("CloseElevator");
            // TRANS lasts one frame, since the READY check below runs in the same Update and
            // clears bFull.
            mElvState = ElvState.ELEV_READY;
        }

        if (mElvState == ElvState.ELEV_READY)
        {
            bFull = false;
        }
    }

    IEnumerator OpenElevator()
    {
        yield return new WaitForSeconds(0.1f);
        // A fraction of timedelta*10 (for example 0.016*10 = 0.16) eases the doors in. Door 0
        // heads to OpenInterval[1] and door 1 to OpenInterval[0].
        ElvDoor[0].transform.localPosition = Vector3.Slerp(ElvDoor[0].transform.localPosition, OpenInterval[1], timedelta * 10);
        ElvDoor[1].transform.localPosition = Vector3.Slerp(ElvDoor[1].transform.localPosition, OpenInterval[0], timedelta * 10);

        // Only door 0's x is checked; opening ends at -0.499 or less.
        if (ElvDoor[0].transform.localPosition.x <= -0.499f)
        {
            mElvState = ElvState.ELEV_WAIT;
        }
    }

    IEnumerator CloseElevator()
    {
        yield return new WaitForSeconds(0.1f);
        ElvDoor[0].transform.localPosition = Vector3.Slerp(ElvDoor[0].transform.localPosition, OpenInterval[2], timedelta * 10);
        ElvDoor[1].transform.localPosition = Vector3.Slerp(ElvDoor[1].transform.localPosition, OpenInterval[2], timedelta * 10);

        // Both doors head to OpenInterval[2], and closing ends once door 0's x is -0.001 or more.
        if (ElvDoor[0].transform.localPosition.x >= -0.001f)
        {
            mElvState = ElvState.ELEV_TRANS;
        }
    }

}
