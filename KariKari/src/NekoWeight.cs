/*
 * Each frame writes the cat's weight in kilograms, showing fewer decimals as the weight grows, and
 * refreshes the localized caption.
 */
using KariKari;
using UnityEngine;

public class NekoWeight : MonoBehaviour
{
    [SerializeField]
    private UILabel uiLabel;
    [SerializeField]
    private BrimmedFont weight;

    void Update()
    {
        var numberText = "F3";

        // The number of decimals shrinks as the weight grows: 3.14159 shows 3.142, 42.5 shows
        // 42.50, 123.46 shows 123.5, and 1500 shows 1500.
        if (GameModel.Instance.Food.NekoWeight >= 1000f)
        {
            // 数が大きい時は小数点以下を表示しない
            numberText = "F0";
        }
        else if(GameModel.Instance.Food.NekoWeight >= 100f)
        {
            numberText = "F1";
        }
        else if(GameModel.Instance.Food.NekoWeight >= 10f)
        {
            numberText = "F2";
        }
        else
        {
            numberText = "F3";
        }

        var neko_weight = GameModel.Instance.Food.NekoWeight.ToString(numberText) + " kg";
        
        weight.text = LocalizationManager.Get("weight");
        uiLabel.text = neko_weight;

    }
}
