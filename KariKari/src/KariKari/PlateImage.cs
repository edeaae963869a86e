/*
 * Displays the current plate and keeps its sprite, food pile, level label and pick-up collider
 * sized from the plate master data for the current level. It also opens or closes a balloon
 * depending on whether food has reached the plate's limit. Initialize applies the current level
 * once. After that, Update polls the level every frame and re-applies sizes only when it changes,
 * while refreshing the balloon each frame. OnEatTrigger destroys the whole object, so its spawner
 * can create a fresh plate.
 */
using UnityEngine;

namespace KariKari
{
    public class PlateImage : MonoBehaviour
    {
        [SerializeField]
        private PlateKariKari plateKariKari;

        [SerializeField]
        private UISprite plateSprite;

        [SerializeField]
        private PlateBalloon balloon;

        [SerializeField]
        private UITweener[] openTweeners;

        [SerializeField]
        private UITweener[] closeTweeners;

        [SerializeField]
        private PlateLevel plateLevelLabel;

        [SerializeField]
        private BoxCollider pickUpCollider;

        [SerializeField]
        private float pickUpCollWidthRate;

        [SerializeField]
        private float pickUpCollHeightRate;

        [SerializeField]
        private float pickUpCollHeightOffsetRate;

        /// <summary>
        /// -1 means no level has been applied yet. The value only changes once master data is
        /// found, so a level with no entry is retried every frame from Update.
        /// </summary>
        private int plateLevel = -1;
        
        private void SetPlateImage(int level)
        {
            var data = GameModel.Instance.PlateMaster.GetData(level);
            if (data == null)
            {
                return;
            }

            plateSprite.spriteName = data.IconName;
            plateSprite.width = data.Width;
            plateSprite.height = data.Height;
            plateKariKari.SetSize(data.Width, data.Height);

            plateLevelLabel.SetSize(data.Width, data.Height);
            plateLevelLabel.SetLevel(data);
            // The collider scales with the plate: a width of 200 and a width rate of 0.8 give a
            // 160-wide box, and z stays 0.
            pickUpCollider.size = new Vector3(data.Width * pickUpCollWidthRate, data.Height * pickUpCollHeightRate, 0);
            // The centre moves up by a fraction of the collider's own scaled height, not the
            // plate's raw height.
            pickUpCollider.center = new Vector3(0, data.Height * pickUpCollHeightRate * pickUpCollHeightOffsetRate, 0);

            plateLevel = level;
        }

        public void Initialize()
        {
            SetPlateImage(GameModel.Instance.Plate.GetNowLevel());
            balloon.Initialize();
            
            UpdateBalloon();
        }

        public void OnEatTrigger()
        {
            Destroy(gameObject);
        }

        private void UpdateBalloon()
        {
            // お皿の表示を更新する.
            var eatFoodMax = GameModel.Instance.Plate.GetNowEatFoodMax();
            var nowFood = GameModel.Instance.Food.NowFood;
            
            // The balloon stays closed while the title screen is showing, even when the plate is
            // full.
            if (nowFood >= eatFoodMax && !GameModel.Instance.ShowTitleScreen)
            {
                balloon.Open();
            }
            else
            {
                balloon.Close();
            }
        }

        private void Update()
        {
            var level = GameModel.Instance.Plate.GetNowLevel();
            if (plateLevel != level)
            {
                SetPlateImage(level);
            }

            UpdateBalloon();
        }

        private void OnPress(bool isDown)
        {
            // Only the press-down event plays the drag sound; releases are ignored.
            if (isDown == false)
            {
                return;
            }

            AudioManager.Instance.PlayPlateDrag();
        }
    }
}
