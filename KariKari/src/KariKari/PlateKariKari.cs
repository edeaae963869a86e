/*
 * Scales the food pile on the plate by how full it is. SetSize fits the sprite and its vertical
 * offset to the plate, and Update sets a uniform scale every frame from current food against the
 * plate's limit.
 */
using UnityEngine;

namespace KariKari
{
    public class PlateKariKari : MonoBehaviour
    {
        private const float sizeUpRate = 0.5f;

        [SerializeField]
        private UISprite karikariSprite;

        [SerializeField]
        private float widthRateOfPlateWidth;

        [SerializeField]
        private float heightRateOfPlateWidth;

        [SerializeField]
        private float yOffsetRateOfPlateWidth;
       
        public void SetSize(int width, int height)
        {
            karikariSprite.width = (int)(width * widthRateOfPlateWidth);
            // Both sprite dimensions come from the plate width; only the vertical offset uses the
            // plate height.
            karikariSprite.height = (int)(width * heightRateOfPlateWidth);

            transform.localPosition = new Vector3(0, yOffsetRateOfPlateWidth * height, 0);
        }
       
        private void Update()
        {
            var eatFoodMax = GameModel.Instance.Plate.GetNowEatFoodMax();
            var nowFood = GameModel.Instance.Food.NowFood;
            var value = (float)nowFood / eatFoodMax;
            // The square root makes the pile grow quickly at first: 25 of 100 food gives 0.25,
            // which becomes a scale of 0.5.
            value = Mathf.Pow(value, sizeUpRate);
            // Once food exceeds the limit, the scale stays at full size.
            value = Mathf.Clamp(value, 0f, 1f);
            transform.localScale = new Vector3(value, value, 1);
        }
    }
}
