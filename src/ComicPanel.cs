/*
 * Plays a comic-panel timeline mirrored to the caller's facing and freezes game time while the
 * timeline's object is active. Its stopped handler deactivates that object, and the next Update
 * then applies full-screen damage once through the useSuper flag.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.Playables;


public class ComicPanel : MonoBehaviour
{
    public PlayableDirector playableDirector;

    bool playComic;
    public static ComicPanel current;
    internal bool useSuper;

    public ComicPanel()
    {
        current = this;
        
    }

    public static void Play(bool facingLeft)
    {
        if (current != null)
            current.PlayPublic(facingLeft);
    }

    public void OnEnable()
    {
        playableDirector.stopped += delegate (PlayableDirector aDirector)
        {
            playableDirector.gameObject.SetActive(false);
        };
    }

    public void PlayPublic(bool facingLeft)
    {
        playComic = true;
        // A negative x scale mirrors the panel, e.g. facingLeft true gives a scale of (-1, 1, 1).
        transform.localScale = new Vector3(facingLeft ? -1 : 1, 1, 1);
        playableDirector.Play();
        playableDirector.gameObject.SetActive(true);

        useSuper = true;

        AudioManager.PlayAudioStereo("super", transform.position);
    }

    // Update is called once per frame
    public void Update()
    {
        if(playableDirector.gameObject.activeInHierarchy)
        {
            Time.timeScale = 0;
            useSuper = true;
        }
        else
        {
            // useSuper is still true on the first frame after the object goes inactive, so the
            // damage is set once per playback.
            if(useSuper)
                PrototypeSystem.FullScreenDamage = 1;
            useSuper = false;
        }
    }
}
