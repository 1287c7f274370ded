/*
 * Spawns 200 NPCs through NPCMgr at Start. Each later frame, while DataMgr is not loading, it
 * starts NPCCreate and NPCUpdate coroutines. NPCCreate adds scaled frame time to the shared
 * timeDelta, and once that total reaches RespownTime it advances NPCMgr's current index, calls
 * NPCGO and clears the total.
 */
using UnityEngine;
using System.Collections;

public class NPCBrain : Manager<NPCBrain>
{
    public GameObject NPCObj;

    float timeDelta = 0;
    public float RespownTime = 5000;

    void Start()
    {

        CreateNPC();

    }

    public void CreateNPC()
    {
        for(int i=0;i<200;++i)
        {
            Manager<NPCMgr>.GetInstance().CreateNPC();
        }
        
    }

    IEnumerator NPCUpdate()
    {
        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator NPCCreate()
    {
        yield return new WaitForSeconds(3.1f);

        // When time is stopped, the accumulated total is cleared, and the coroutine waits another
        // 0.1 s before it adds this frame's time.
        if (Time.timeScale == 0)
        {
            timeDelta = 0;
            yield return new WaitForSeconds(0.1f);
        }

        timeDelta += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;

        if (RespownTime <= timeDelta)
        {
            Manager<NPCMgr>.GetInstance().nNowNPCIndex++;
            Manager<NPCMgr>.GetInstance().NPCGO();
            timeDelta = 0;
        }

    }

    void Update()
    {
        if (Manager<DataMgr>.GetInstance().bLoading == false)
        {
            StartCoroutine(NPCCreate());

            StartCoroutine(NPCUpdate());
        }
        else
        {
            Debug.Log("DataMgr.GetInstance().bLoading");
        }

     
    }
}
