/*
 * Shows the first decimal digit of a value through a Numbers display that is set up from its own
 * serialized settings.
 */
using UnityEngine;

namespace KariKari
{
    public class Decimals : MonoBehaviour
    {
        [SerializeField]
        private UILabel decimalPoint;

        [SerializeField]
        private Numbers decimalValue;

        public void Initialize()
        {
            Numbers.InitParam param = new Numbers.InitParam();
            decimalValue.Initialize(param);
        }

        public void SetDecimalNumber(float fullValue)
        {
            //小数点表示部分
            int val = (int)(fullValue * 10.0f) - ((int)fullValue) * 10;

            // val is the tenths digit: for 12.37, (int)123.7 is 123 and 12 * 10 is 120, which
            // gives 3.
            decimalValue.SetNumber((ulong)val);
        }
    }
}
