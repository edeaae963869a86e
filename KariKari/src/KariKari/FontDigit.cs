/*
 * Draws a digit as two labels made from a prefab during initialization: a front label, and a
 * scaled back label drawn behind it. The back label carries a TweenColor that ping-pongs between
 * the base and limited colors while the back-color animation is started, and runs back once when
 * it is stopped. OnSetNumber writes the same text to both labels, and OnDispOff hides both.
 * Numbers drives these hooks through the Digit base class.
 */
using UnityEngine;

namespace KariKari
{
    public class FontDigit : Digit
    {
        [SerializeField]
        private UILabel UILableFont_Prefab;

        private UILabel uiLabel;
        private UILabel backLable;

        private TweenColor backColorTween;


        UILabel CreateUILabel(int fontSize, Color color)
        {
            // Each label is a new instance, parented under this digit and centered on it at unit
            // scale.
            UILabel uiLabel = Instantiate(UILableFont_Prefab) as UILabel;

            uiLabel.text = "0";
            uiLabel.fontSize = fontSize;
            uiLabel.pivot = UIWidget.Pivot.Center;
            uiLabel.color = color;
            // ResizeFreely lets the label grow to fit its text instead of being clipped.
            uiLabel.overflowMethod = UILabel.Overflow.ResizeFreely;

            uiLabel.gameObject.transform.parent = transform;
            uiLabel.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            uiLabel.gameObject.transform.localScale = new Vector3(1, 1, 1);

            return uiLabel;
        }

        void CreateBackFont(int fontSize, float sizeScale, Color fromColor, Color toColor, float duration)
        {
            backLable = CreateUILabel(fontSize, fromColor);
            // The back label is scaled in x and y by sizeScale; for example, 1.2 makes it 20%
            // larger than the front label.
            backLable.transform.localScale = new Vector3(sizeScale, sizeScale, 1);

            backColorTween = backLable.gameObject.AddComponent< TweenColor >();
            backColorTween.from = fromColor;
            backColorTween.to = toColor;
            backColorTween.duration = duration;
            backColorTween.style = UITweener.Style.PingPong;

            // Starting in the stopped state keeps the back label at its base color until a limit
            // is reported.
            StopBackColorAnim();
        }

        protected override void OnInitialize(int fontSize, Color color, float backFontScale, Color backColor, Color backColorLimited, float backColorDuration)
        {
            uiLabel = CreateUILabel(fontSize, color);
            // Raising the front label's depth draws it above the back label, which is created
            // next.
            uiLabel.depth++;

            CreateBackFont(fontSize, backFontScale, backColor, backColorLimited, backColorDuration);
        }

        protected override void OnSetNumber(int num)
        {
            uiLabel.text = num.ToString();
            uiLabel.enabled = true;

            backLable.text = num.ToString();
            backLable.enabled = true;
        }

        protected override void OnDispOff()
        {
            uiLabel.enabled = false;
            backLable.enabled = false;
        }

        public override void StartBackColorAnim()
        {
            backColorTween.style = UITweener.Style.PingPong;
            backColorTween.PlayForward();
        }

        public override void StopBackColorAnim()
        {
            backColorTween.style = UITweener.Style.Once;
            // With style Once, PlayReverse moves the color back toward from, the base color, and
            // then stops.
            backColorTween.PlayReverse();
        }

        public override void SetDepth(int depth)
        {
            // The front label stays one depth above the back label: depth 5 gives the front label
            // 6 and the back label 5.
            uiLabel.depth = depth + 1;
            backLable.depth = depth;
        }
    }
}
