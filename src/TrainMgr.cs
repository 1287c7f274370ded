/*
 * Runs two trains along fixed tracks: Train[0] at z 2 with start x -60 and end x 100, and Train[1]
 * at z 4 with start x 100 and end x -60. Each train moves every frame until its end test fails, is
 * then put back at its start and waits a cooldown. The first wait is 15 s for Train[1] and 20 s
 * for Train[0], and every later one is a random 10 to 19 s.
 */
using UnityEngine;

public class TrainMgr : MonoBehaviour
{
    public GameObject[] Train;

    Vector3 AutoTrainStartPos = new Vector3();
    Vector3 AutoTrainEndPos = new Vector3();
    Vector3 AutoTrainDir = new Vector3();

    private float cooldown_auto;
    private bool stopauto;
    Vector3 TrainStartPos = new Vector3();
    Vector3 TrainEndPos = new Vector3();
    Vector3 TrainDir = new Vector3();

    private float cooldown;
    private bool stop;

    void Start()
    {
        stopauto = false;
        stop = false;

        AutoTrainStartPos.Set(100, -7.5f, 4);
        AutoTrainEndPos.Set(-60, -7.5f, 4);
        AutoTrainDir.Set(+1.0f, 0, 0);
        TrainStartPos.Set(-60, -7.5f, 2);
        TrainEndPos.Set(100, -7.5f, 2);
        TrainDir.Set(-1.0f, 0, 0);

        cooldown_auto = 15;
        cooldown = 20;
        // position returns a copy, so each train is given a new position rather than Set.
        Train[0].gameObject.GetComponent<Transform>().position = new Vector3(TrainStartPos.x, TrainStartPos.y, TrainStartPos.z);
        Train[1].gameObject.GetComponent<Transform>().position = new Vector3(AutoTrainStartPos.x, AutoTrainEndPos.y, AutoTrainEndPos.z);
    }

    void Update()
    {
        // 上り線
        if (stopauto == false)
        {

            // 終点判定
            if (Train[1].gameObject.GetComponent<Transform>().transform.position.x > AutoTrainEndPos.x)
            {
                // The step is 0.4 units per frame times timeScale, not scaled by deltaTime, and
                // Translate uses the train's local axes. Example: at 60 fps and timeScale 1, a
                // train moves 24 units a second.
                Train[1].gameObject.GetComponent<Transform>().Translate(AutoTrainDir * Time.timeScale * 0.4f);
            }

            else
            {
                stopauto = true;

                Train[1].gameObject.GetComponent<Transform>().position = AutoTrainStartPos;
            }
        }
        else
        {
            cooldown_auto -= Time.deltaTime;

            if (cooldown_auto < 0)
            {
                stopauto = false;
                // Random.Range with int arguments excludes the maximum, so the wait is 10 to 19 s.
                cooldown_auto = Random.Range(10, 20);
            }
        }

        // 下り線
        if (stop == false)
        {
            // 終点判定
            if (Train[0].gameObject.GetComponent<Transform>().transform.position.x < TrainEndPos.x)
            {
                Train[0].gameObject.GetComponent<Transform>().Translate(TrainDir * Time.timeScale * 0.4f);
            }

            else
            {
                stop = true;

                Train[0].gameObject.GetComponent<Transform>().position = TrainStartPos;
            }
        }
        else
        {
            cooldown -= Time.deltaTime;

            if (cooldown < 0)
            {
                stop = false;
                cooldown = Random.Range(10, 20);
            }
        }

    }
}
