/*
 * Fills the reward panel of the area info window from an enemy's master data. It shows a plate
 * level-up notice when the enemy grants plate levels and the plate is not at max level, and
 * otherwise the food-limit increase with its value and unit.
 */
using UnityEngine;

public class RewardInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel FoodLimitUpLabel;

    [SerializeField]
    private UILabel UpValueLabel;

    [SerializeField]
    private UILabel UnitLabel;

    [SerializeField]
    private UILabel BackGroundGetLabel;

    [SerializeField]
    private BrimmedFont rewardLabel;

    // Use this for initialization
    void Start()
    {
        // The titles are set once in Start, and SetParam changes only the other labels.
        rewardLabel.text = LocalizationManager.Get( "areaInfoRewardTitle" );
        BackGroundGetLabel.text = LocalizationManager.Get( "areaInfoBackGroundGet" );
    }

    public void SetParam( EnemyMasterData enemyData )
    {
        // Both conditions must hold; once the plate is at max level, even an enemy that grants
        // plate levels shows the food-limit text.
        if ( enemyData.ResultAddPlateLevel != 0  && !GameModel.Instance.Plate.IsMaxLevel() )
        {
            FoodLimitUpLabel.text = LocalizationManager.Get( "areaInfoPlateLevelUp" );

            UpValueLabel.gameObject.SetActive( false );
            UnitLabel.gameObject.SetActive( false );
        }
        else
        {
            FoodLimitUpLabel.text = LocalizationManager.Get( "areaInfoFoodLimitUp" );

            UpValueLabel .gameObject.SetActive( true );
            UnitLabel.gameObject.SetActive( true );

            // For example, a ResultAddFoodLimit of 50 shows the localized "plus" text followed by
            // 50.
            UpValueLabel.text = LocalizationManager.Get( "plus" ) + enemyData.ResultAddFoodLimit;
            UnitLabel.text    = LocalizationManager.Get( "karikari" );
        }
    }
}
