using UnityEngine;

/// <summary>
/// Has no behaviour; the Start and Update stubs are empty.
/// </summary>
public class HelpPage : MonoBehaviour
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
