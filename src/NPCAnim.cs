/*
 * Animates an NPC sprite from a 17-sprite sheet. SetAppear fills npcSprite from a man_ or woman_
 * resource sheet. While bStart is set, each Update starts an Animate coroutine that, after 0.1 s,
 * either steps a walk cycle or shows a fixed pose chosen by nAniType.
 */
using UnityEngine;
using System.Collections;

public class NPCAnim : MonoBehaviour
{
    public bool bStart = false;

    private int spritecount=0;
    private float SpriteDelta=0;
    public int nAniType = -1;
    public Sprite[] npcSprite;
    public GameObject NPCMan;

    void Start()
    {
    }

    void Update()
    {
        if (bStart == true)
        {
            // This starts a new coroutine every frame while bStart holds, so several Animate calls
            // can be pending at once, and all of them advance the shared counters.
            StartCoroutine(Animate());
        }

       
    }

    IEnumerator Animate()
    {
        yield return new WaitForSeconds(0.1f);

        if (nAniType == -1)
        {
            NPCMan.GetComponent<SpriteRenderer>().flipX = false;
            SpriteDelta += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;

            // A frame shows once scaled time reaches 0.05. Counts above 15 wrap to 0, so the cycle
            // uses indices 0 to 15, and index 16 serves only the side pose.
            if (SpriteDelta >= 0.05f)
            {
                if (spritecount > 15)
                {
                    spritecount = 0;
                }
                NPCMan.GetComponent<SpriteRenderer>().sprite = npcSprite[spritecount];
                spritecount++;
                SpriteDelta = 0;
            }
        
        }
        else if (nAniType == 0)
        {
            NPCMan.GetComponent<SpriteRenderer>().sprite = npcSprite[0];
        }
        else if (nAniType == 1)
        {
            NPCMan.GetComponent<SpriteRenderer>().sprite = npcSprite[16];
            NPCMan.GetComponent<SpriteRenderer>().flipX = true;
        }
        else if (nAniType == 2)
        {
            NPCMan.GetComponent<SpriteRenderer>().sprite = npcSprite[16];
            NPCMan.GetComponent<SpriteRenderer>().flipX = false;
        }


    }

    public void SetAppear(int index, int sex)
    {
        spritecount = 0;
        for (int i = 0; i < 17; ++i)
        {
            {
                // Index 0 loads Character/man_01 or Character/woman_01, and sex 0 picks the man
                // sheet.
                if (sex == 0) npcSprite[i] = Resources.LoadAll<Sprite>(string.Format("Character/man_{0:D2}", index + 1))[i];
                else npcSprite[i] = Resources.LoadAll<Sprite>(string.Format("Character/woman_{0:D2}", index + 1))[i];
            }
        }
    }
}
