/*
 * Each enable moves this to last sibling, so it renders above its UI siblings.
 */
using UnityEngine;
using UnityEngine.UI;

public class BringToFront : MonoBehaviour
{
    void OnEnable ()
    {
        this.transform.SetAsLastSibling ();
    }
}
