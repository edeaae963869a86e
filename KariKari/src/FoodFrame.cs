/*
 * Makes the frame blink while the stored food is at or over its limit. Each frame Update compares
 * NowFood with FoodLimit and calls StartBlink or StopBlink. The isBlinking flag lets each call act
 * only on a change of state, so the looping color tween is not restarted every frame.
 */
using UnityEngine;

public class FoodFrame : MonoBehaviour
{
    [SerializeField]
    private UISprite uisprite;

    [SerializeField]
    private TweenColor tweenColor;
    [SerializeField]
    private TweenScale tweenScale;

    bool isBlinking;

    void Start()
    {
        // Setting the flag to true first lets StopBlink pass its guard, so the tween runs once in
        // reverse at startup.
        isBlinking = true;
        StopBlink();
    }

    void StartBlink()
    {
        if (isBlinking)
        {
            return;
        }

        tweenColor.style = UITweener.Style.Loop;
        tweenColor.PlayForward();


        isBlinking = true;
    }

    void StopBlink()
    {
        if (!isBlinking)
        {
           return;
        }

        tweenColor.style = UITweener.Style.Once;
        tweenColor.PlayReverse();

        isBlinking = false;
    }

    void Update()
    {
        if (GameModel.Instance.Food.NowFood >= GameModel.Instance.Food.FoodLimit)
        {
            StartBlink();
        }
        else
        {
            StopBlink();
        }
    }
}
