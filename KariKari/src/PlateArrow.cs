/*
 * Shows and animates the plate arrow. A state field makes Play and Stop act only on a change, so
 * calling Play every frame does not restart the animation. Initialize hides the arrow and sets the
 * state to Stopped.
 */
using UnityEngine;

public class PlateArrow : MonoBehaviour
{
    enum State
    {
        Playing,
        Stopped,
    }

    [SerializeField]
    private UnityEngine.Animation animation;
    State state;

    public void Initialize()
    {
        gameObject.SetActive(false);
        state = State.Stopped;
    }

    public void Play()
    {
        if ( state == State.Stopped )
        {
            gameObject.SetActive(true);
            animation.Play("PlateArrow");
            state = State.Playing;
        }
    }

    public void Stop()
    {
        if ( state == State.Playing )
        {
            animation.Stop("PlateArrow");
            gameObject.SetActive(false);
            state = State.Stopped;
        }
    }
}
