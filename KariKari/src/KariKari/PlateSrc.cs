/*
 * Spawns and holds one PlateImage under this object. UpdatePlateSrc creates a plate whenever none
 * exists, so after a plate destroys itself on being eaten, the next call replaces it. The other
 * methods report whether food is full and whether the current plate has been dragged away from its
 * spawn point.
 */
using UnityEngine;


namespace KariKari
{
    public class PlateSrc : MonoBehaviour
    {
        private Plate plate;

        [SerializeField]
        private PlateImage PlateImage_Prefab;

        private PlateImage plateInstance;

        private bool isCreated = false;

        public void Initialize(Plate _plate)
        {
            plate = _plate;
            isCreated = false;
        }

        private void CreatePlate()
        {
            if (plateInstance != null)
            {
                Debug.LogError("plate is already existed!");
                return;
            }

            var instanceObj = Instantiate(PlateImage_Prefab) as PlateImage;
            // Assigning transform.parent keeps the world transform, so local scale and position
            // are reset afterwards to place the plate at this object's origin.
            instanceObj.transform.parent = transform;
            instanceObj.transform.localScale = new Vector3(1f, 1f, 1f);
            instanceObj.transform.localPosition = new Vector3(0, 0, 0);
            instanceObj.Initialize();
            plateInstance = instanceObj;

            isCreated = true;
        }

        public bool IsSrcFull()
        {
            var eatFoodMax = GameModel.Instance.Plate.GetNowEatFoodMax();
            var nowFood = GameModel.Instance.Food.NowFood;

            // Unlike the balloon check in PlateImage, this ignores whether the title screen is
            // showing.
            return nowFood >= eatFoodMax;
        }

        /// <summary>
        /// Compares squared length against 55 squared (3025) to avoid a square root; a plate at
        /// (40, 40) gives 3200 and counts as moving.
        /// </summary>
        public bool PlateImageIsMoving()
        {
            if (plateInstance == null)
            {
                return false;
            }

            //最低でも55くらいは移動してますよね？
            return plateInstance.transform.localPosition.sqrMagnitude >= 55 * 55;
        }

        /// <summary>
        /// Unity treats destroyed objects as equal to null, so this also recreates the plate once
        /// the previous one was destroyed by OnEatTrigger.
        /// </summary>
        public void UpdatePlateSrc()
        {
            // 生成していなければ作る.
            if (plateInstance == null)
            {
                CreatePlate();
            }
        }
    }
}
