/*
 * Shows the food production speed each frame. Below 10 per second, the left Numbers shows the
 * integer part and Decimals shows the tenths. Once the speed reaches 10, the display switches to
 * the right Numbers and hides the decimals, and showingDecimals is never set back to true.
 * Initialize must run before Update because it sets numbers; Food is read in Start.
 */
using KariKari;
using UnityEngine;

namespace KariKari
{
    public class FoodSpeed : MonoBehaviour
    {
        const float doNotShowDecimalValue = 10f;

        [SerializeField]
        private Numbers numbersRight;

        [SerializeField]
        private Numbers numbersLeft;

        [SerializeField]
        private Decimals decimals;


        Numbers numbers;
        bool showingDecimals = true;

        private FoodModel Food;

        public void Initialize()
        {
            Numbers.InitParam param = new Numbers.InitParam();
            numbersRight.Initialize(param);
            numbersLeft.Initialize(param);
            decimals.Initialize();

            numbers = numbersLeft;

            numbersRight.gameObject.SetActive(false);
        }

        public void SetFoodPerSecDisp(float foodPerSec)
        {
            // The cast truncates, so 7.86 shows 7 here and 8 through Decimals.
            numbers.SetNumber( (ulong)(foodPerSec) );

            if (showingDecimals)
            {
                decimals.SetDecimalNumber( foodPerSec );
            }
         }

        void DecideShowDecimals(float foodPerSec)
        {
            // The switch is one-way: if the speed later drops below 10, it stays on the right
            // display without decimals.
            if (!showingDecimals) return;

            if (foodPerSec >= doNotShowDecimalValue)
            {
                showingDecimals = false;

                numbersLeft.gameObject.SetActive(false);
                decimals.gameObject.SetActive(false);

                numbersRight.gameObject.SetActive(true);
                numbers = numbersRight;
            }
        }
		
        void Start()
        {
            Food = GameModel.Instance.Food;
        }

        void Update()
        {
            DecideShowDecimals(Food.FoodProduceSpeed);
            SetFoodPerSecDisp(Food.FoodProduceSpeed);
        }
    }
}
