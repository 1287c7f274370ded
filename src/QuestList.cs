using UnityEngine;

/// <summary>
/// Has no behaviour. It only marks the list object.
/// </summary>
public class QuestList : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
