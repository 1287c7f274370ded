/*
 * Deactivates its own GameObject in Awake, so it starts hidden until something activates it.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour
{
    void Awake()
	{
		this.gameObject.SetActive(false);
	}
}
