/*
 * Renders this orthographic camera into a render texture at half the screen's size with a 16-bit
 * depth buffer. A coroutine started in Awake renders once per frame, after swapping
 * RenderTexture.active to the camera's target and then restoring whatever was active before.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]
public class ParticleCamera : MonoBehaviour {
    private RenderTexture _renderTexture;

    void Awake()
    {
        if (!GetComponent<Camera>().orthographic)
        {
            Debug.LogError("The particle camera must be orthographic in order to work.");
        }

        // Orthographic size is half the view height in world units, so this maps one world unit to
        // one screen pixel. For example, 1080 pixels give a size of 540.
        GetComponent<Camera>().orthographicSize = Screen.height / 2;
        _renderTexture = new RenderTexture(Screen.width / 2, Screen.height / 2, 16);
        GetComponent<Camera>().targetTexture = _renderTexture;
        StartCoroutine(RenderParticles());

        gameObject.SetActive(false);
    }

    // The texture's memory is freed with the camera, not left behind on every scene load.
    void OnDestroy()
    {
        _renderTexture.Release();
    }

    IEnumerator RenderParticles()
    {
        while (true)
        {
            RenderTexture currentRT = RenderTexture.active;
            RenderTexture.active = GetComponent<Camera>().targetTexture;
            GetComponent<Camera>().Render();
            RenderTexture.active = currentRT;
            yield return new WaitForEndOfFrame();
        }
    }
}
