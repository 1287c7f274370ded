/*
 * Queues short report messages and shows them one at a time. PushAlarm stores a hidden copy of the
 * Report template on a static stack. Update pops the most recent one once the previous report has
 * destroyed itself and three scaled seconds have passed, then parents it under UI and moves it by
 * Happy's position plus a downward offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReportAlarm : Manager<ReportAlarm>
{
    public GameObject PivotObj;
    public static Stack<GameObject> ReportStack = new Stack<GameObject>();
    public GameObject Report;
    public GameObject UI;
    public GameObject Happy;

    float delta;
    GameObject shownReport;
    Vector3 reportOffset = new Vector3(0f, -380f, 0f);

    void Start()
    {
        // Starting at 3 lets the first queued report appear at once.
        delta = 3f;
    }

    void Update()
    {
        delta += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
        if (shownReport == null && delta >= 3.0f)
        {
            if (ReportStack.Count != 0)
            {
                shownReport = ReportStack.Pop();
                shownReport.SetActive(true);
                shownReport.transform.SetParent(UI.transform);
                shownReport.GetComponent<RectTransform>().transform.Translate(Happy.transform.position + reportOffset);
                delta = 0f;
            }
        }
    }



    public void PushAlarm(int code, string msg)
    {
        // Each entry is its own hidden copy of the Report template, holding its own message.
        GameObject rp = Instantiate(Report);
        rp.SetActive(false);
        rp.GetComponent<Report>().SetReport(code, msg);
        ReportStack.Push(rp);
    }
}
