/*
 * Destroys its own game object once 3.5 seconds of frame time have accumulated.
 */
using UnityEngine;

public class ContractMenu : MonoBehaviour 
{
    float delta;
	
	void Update () 
    {
        delta += Time.deltaTime;
        if (delta >= 3.5f)
        {
            Destroy(gameObject);
        }
	}
}
