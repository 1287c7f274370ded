/*
 * Holds a render queue value and an appearance index, while Start and Update do nothing.
 */
using UnityEngine;

public class NPCMatRenderer : MonoBehaviour
{
    public int RenderQue;
    public int nAppearIndex = 0;

    void Start()
    {

        
    }

    void Update()
    {
    }
}
