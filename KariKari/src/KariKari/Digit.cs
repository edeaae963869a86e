/*
 * Base class for one on-screen digit. Subclasses draw it through the OnInitialize, OnSetNumber and
 * OnDispOff hooks, and this class handles the pop animation. Initialize must run before SetNumber:
 * it resets the last value, moves the position tweens to the digit's current place and disables
 * all tweens. SetNumber clamps the value, hands it to OnSetNumber, and plays the tweens only when
 * the value changes after the first set and the minimum interval has passed since the last pop.
 */
using UnityEngine;

namespace KariKari
{
    public class Digit : MonoBehaviour
    {
        public int lastNum { get; private set; }
        public float lastAnimeTime { get; private set; }

        /// <summary>
        /// Keeps the first value set after Initialize from animating.
        /// </summary>
        private bool isFirstSet = true;
        private bool isEnableAnime = true;

        [SerializeField]
        private UITweener[] tweens;

        /// <summary>
        /// Minimum seconds between pop animations. Changes that arrive faster still update the
        /// digit but skip the animation.
        /// </summary>
        [SerializeField]
        private float minAnimIntervalSec;

        public void Initialize(int fontSize, Color color, float backFontScale, Color backColor, Color backColorLimited, float backColorDuration)
        {
            OnInitialize(fontSize, color, backFontScale, backColor, backColorLimited, backColorDuration);

            // -1 lies outside 0–9, so the next value counts as a change. A time of -1 means no
            // animation has played yet.
            lastNum = -1;
            lastAnimeTime = -1.0f;

            isFirstSet = true;

            // Position tweens are moved here so the pop starts from wherever the digit was placed.
            InitTweenPositions();
            StopAnim();
        }

        protected virtual void OnInitialize(int fontSize, Color color, float backFontScale, Color backColor, Color backColorLimited, float backColorDuration)
        {
        }

        public void SetNumber( int num )
        {
            // Values of 10 or more are logged and shown as 9.
            if (num >= 10)
            {
                Debug.LogWarning( "one digit number must be under 10" );
                num = 9;
            }

            OnSetNumber( num );

            // Example: with minAnimIntervalSec at 0.2, changes at times 1.0 and 1.1 animate only
            // the first. The change at 1.1 still updates the display.
            if (lastNum != num && !isFirstSet)
            {
                if (lastAnimeTime < 0.0f ||
                    Time.time - lastAnimeTime > minAnimIntervalSec)
                {
                    PlayAnim();
                }

            }

            lastNum = num;
            isFirstSet = false;
        }

        protected virtual void OnSetNumber(int num)
        {
        }

        public void DispOff()
        {
            OnDispOff();
            // Resetting lastNum makes the next SetNumber count as a change, so it may animate.
            lastNum = -1;
        }

        protected virtual void OnDispOff()
        {
        }

        public void PlayAnim()
        {
            if (!isEnableAnime) return;

            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].enabled = true;
                // Rewinding tweenFactor to 0 restarts the tween from its beginning, even if it is
                // still running.
                tweens[i].tweenFactor = 0.0f;
                tweens[i].PlayForward();
                tweens[i].style = UITweener.Style.Once;
            }

            lastAnimeTime = Time.time;
        }

        public void StopAnim()
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].enabled = false;
            }
        }

        public void EnableAnime(bool isEnable)
        {
            // Disabling also stops running tweens. PlayAnim does nothing while this flag is false.
            isEnableAnime = isEnable;

            if (!isEnable)
            {
                StopAnim();
            }
        }

        /// <summary>
        /// The default does nothing. FontDigit overrides these back-color and depth hooks, and
        /// SpriteDigit overrides SetDepth.
        /// </summary>
        public virtual void StartBackColorAnim()
        {
        }

        public virtual void StopBackColorAnim()
        {
        }

        public virtual void SetDepth(int depth)
        {
        }

        void InitTweenPositions()
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                TweenPosition tween = tweens[i] as TweenPosition;
                if (tween)
                {
                    // to.y holds the serialized vertical offset. For example, a digit at y 20 with
                    // to.y 8 gets from at y 20 and to at y 28.
                    float toY = tween.to.y;
                    tween.from = new Vector3(transform.localPosition.x,
                                                transform.localPosition.y,
                                                transform.localPosition.z);

                    tween.to = new Vector3(transform.localPosition.x,
                                                transform.localPosition.y + toY,
                                                transform.localPosition.z);
                }
            }
        }
    }
}
