/*
 * Displays the current food amount each frame and turns on the digits' limited back-color effect
 * when the amount reaches the cap. Start initializes the displays, and Update reads NowFood and
 * FoodLimit from the shared FoodModel.
 */
using KariKari;
using UnityEngine;

namespace KariKari
{
    public class NowFood : MonoBehaviour
    {
        [SerializeField]
        private Numbers numbers;

        [SerializeField]
        private Numbers numberLimit;	//未使用

        private FoodModel Food;

        public void Initialize()
        {
            Food = GameModel.Instance.Food;

            Numbers.InitParam param = new Numbers.InitParam();
            numbers.Initialize(param);
            // The limit display is optional. With no Numbers assigned, only the current amount is
            // shown.
            if (numberLimit != null)
            {
                numberLimit.Initialize(param);
            }
        }

        public void SetValue(ulong value, ulong maxValue)
        {
            // Reaching the cap counts as limited, for example 500 of 500.
            bool isLimit = value >= maxValue;

            numbers.SetNumber(value);
            numbers.SetLimited(isLimit);
            if (numberLimit != null)
            {
                numberLimit.SetNumber(maxValue);
            }
        }

        void Start()
        {
            Initialize();
        }

        void Update()
        {
            SetValue(Food.NowFood, Food.FoodLimit);
        }

    }
}
