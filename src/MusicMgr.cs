/*
 * Plays background music from soundlist through this object's AudioSource, starting track 0 on
 * Start; pausing and resuming keep the current clip and position.
 */
using UnityEngine;

public class MusicMgr : Manager<MusicMgr>
{
    public AudioClip[] soundlist;

    void Start()
    {
        PlayMusic(0);
    }

    void Update()
    {
    }

    public void PlayMusic(int index)
    {
        // The index must lie within soundlist, and replacing the clip plays it from its start.
        GetComponent<AudioSource>().clip = soundlist[index];
        GetComponent<AudioSource>().Play();
    }

    public void PauseMusic()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void RePlayMusic()
    {
        GetComponent<AudioSource>().UnPause();
    }
    
}
