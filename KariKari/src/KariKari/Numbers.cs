/*
 * Turns an unsigned number into a row of Digit instances made from a prefab. Initialize builds the
 * digits, with the lowest place first in digitList, and passes colors, back-color settings and the
 * animation switch to each one. SetNumber writes each decimal place to its digit and hides the
 * unused higher digits. SetLimited starts or stops every digit's back-color animation only when
 * the state changes. Any values passed in InitParam are replaced by the serialized fields.
 */
using UnityEngine;
using System.Collections.Generic;

namespace KariKari
{
    public class Numbers : MonoBehaviour
    {
        /// <summary>
        /// Marks that no depth was set in the inspector, in which case SetDepth is not called and
        /// the digits keep their prefab depth.
        /// </summary>
        const int INVALID_DEPTH = -99999999;

        public struct InitParam
        {
            public int digitNum;
            public int digitSizeW;
            public int fontSize;
        }

        [SerializeField]
        private Digit Digit_Prefab;

        ulong nowNumber;

        List<Digit> digitList = new List<Digit>();
        bool isLimited;

        [SerializeField]
        int digitNum;

        [SerializeField]
        int digitWidth;

        [SerializeField]
        int fontSize;

        [SerializeField]
        Color color;


        [SerializeField]
        Color backColorBase;
        [SerializeField]
        Color backColorLimited;
        [SerializeField]
        float backColorTweenDuration;
        [SerializeField]
        float backFontScale;

        [SerializeField]
        bool isEnablePopAnime;

        [SerializeField]
        int digitDepth = INVALID_DEPTH;

        // Use this for initialization
        public void Initialize(InitParam initParam)
        {
            nowNumber = 0;
            isLimited = false;

            // Fontを基準とした場合
            initParam.digitNum = digitNum;
            initParam.digitSizeW = digitWidth;
            initParam.fontSize = fontSize;

            for (int i = 0; i < initParam.digitNum; i++)
            {
                Digit digit = Instantiate(Digit_Prefab) as Digit;

                digit.gameObject.transform.parent = transform;
                digit.gameObject.transform.localScale = new Vector3(1, 1, 1);

                // With a width of 20, digit 0 sits at x -10, digit 1 at -40 and digit 2 at -70.
                // The digits extend left from the origin with the ones place on the right, and y
                // lifts each digit by half the font size.
                float x = (i * initParam.digitSizeW * -1.5f) - ((initParam.digitSizeW * 0.5f));
                float y = (initParam.fontSize * 0.5f);
                digit.gameObject.transform.localPosition = new Vector3(x, y, 0);

                digit.Initialize(initParam.fontSize, color, backFontScale, backColorBase, backColorLimited, backColorTweenDuration);

                digit.EnableAnime(isEnablePopAnime);

                if (digitDepth != INVALID_DEPTH)
                {
                    digit.SetDepth(digitDepth);
                }

                digitList.Add(digit);
            }
        }

        int GetOrder(ulong number)
        {
            int order = 1;

            // Counts decimal places: 0 gives 1, and 12345 gives 5 after four divisions.
            for (ulong i = number; i >= 10; i /= 10)
            {
                order++;
            }
            return order;
        }

        public void SetNumber(ulong number)
        {
            // Repeated values are skipped, but 0 is rewritten each time, so the first call after
            // Initialize, when nowNumber is 0, still draws a 0.
            if (number == nowNumber && nowNumber != 0)
            {
                return;
            }

            int order = GetOrder(number);

            // A number with more places than there are digits shows all 9s; for example, 1234 on
            // three digits shows 999.
            if (order > digitList.Count) //桁数オーバー
            {
                for (int i = 0; i < digitList.Count; i++)
                {
                    digitList[i].SetNumber(9);
                }
            }
            else
            {
                //桁数以下
                ulong num = number;
                for (int i = 0; i < order; i++)
                {
                    // The lowest place goes to digitList[0], so 407 sets the digits to 7, 0 and 4.
                    int nowNum = (int)(num % 10);
                    digitList[i].SetNumber(nowNum);

                    num /= 10;
                }

                // Higher digits are hidden instead of being drawn as leading zeros.
                for (int i = order; i < digitList.Count; i++)
                {
                    digitList[i].DispOff();
                }
            }
            nowNumber = number;
        }

        public void SetLimited(bool _isLimit)
        {
            for (int i = 0; i < digitList.Count; i++)
            {
                if ( _isLimit )
                {
                    // 毎frameアニメが再生されてた
                    if ( isLimited == false )
                    {
                        digitList[i].StartBackColorAnim();
                    }
                }
                else
                {
                    if ( isLimited == true )
                    {
                        digitList[i].StopBackColorAnim();
                    }
                }
            }

            // The flag is stored after the loop so that every digit is compared with the previous
            // state, not the new one.
            isLimited = _isLimit;
        }
    }
}
