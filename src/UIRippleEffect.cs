/*
 * Plays a ripple animation at a given transform. Whichever instance updated last becomes current,
 * and Play moves it there, resets its scale and restarts the animation. Before any instance has
 * updated, Play does nothing.
 */
using UnityEngine;

public class UIRippleEffect : MonoBehaviour
{
    public Animation animation;


    public static UIRippleEffect current;
    public void Update()
    {
        current = this;
    }

    public static void Play(Transform trans)
    {
        if (current == null)
        {
            return;
        }

        current.PlayRipple(trans);
    }
    public void PlayRipple(Transform trans)
    {
        transform.position = trans.position;
        transform.rotation = trans.rotation;
        transform.localScale = Vector3.one;
        animation.Play();
    }
}
