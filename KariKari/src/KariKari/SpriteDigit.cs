/*
 * Draws a digit as a single UISprite. It picks the sprite name for a value from the spriteFonts
 * array, sizes the sprite as a square of the font size, and passes depth straight to the sprite.
 */
using UnityEngine;

namespace KariKari
{
    [RequireComponent( typeof( UISprite ) )]
    public class SpriteDigit : Digit
    {
        [SerializeField]
        private UISprite sprite;

        [SerializeField]
        private string[] spriteFonts;

        protected override void OnInitialize(int fontSize, Color color, float backFontScale, Color backColor, Color backColorLimited, float backColorDuration)
        {
            sprite.width = fontSize;
            sprite.height = fontSize;
        }

        protected override void OnDispOff()
        {
            sprite.enabled = false;
        }

        protected override void OnSetNumber(int num)
        {
            // A value with no sprite entry is logged and leaves the sprite unchanged; for example,
            // 7 when only seven names, for 0–6, are set.
            if (num >= spriteFonts.Length)
            {
                Debug.LogError(string.Format("number [{0}] is out of range, number of sprite is [{1}]", num, spriteFonts.Length));
                return;
            }

            sprite.spriteName = spriteFonts[num];
            sprite.enabled = true;
        }

        public override void SetDepth(int depth)
        {
            sprite.depth = depth;
        }

    }
}
