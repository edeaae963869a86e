/*
 * Each frame, writes the cat's weight to this object's label with three decimals, e.g. 3.5 shows
 * as "3.500Kg".
 */
using UnityEngine;

public class MapNekoWeight : MonoBehaviour
{
    private UILabel label = null;

    void Start()
    {
        label = GetComponent<UILabel>();
    }

    private void SetWeight(float weight)
    {
        label.text = weight.ToString("F3") + "Kg";
    }

    void Update()
    {
        SetWeight(GameModel.Instance.Food.NekoWeight);
    }
}
