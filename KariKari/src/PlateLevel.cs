/*
 * Sizes, places and fills the level label on a plate. SetSize fits the label to the plate's
 * dimensions, and SetLevel shows the plate's limit in a colour taken from master data.
 */
using UnityEngine;


public class PlateLevel : MonoBehaviour
{
    [SerializeField]
    private BrimmedFont brimmedFont;

    [SerializeField]
    private float yOffsetRate;

    [SerializeField]
    private float widthRate;

    [SerializeField]
    private float heightRate;

    public void SetSize(int width, int height)
    {
        brimmedFont.width = (int)(width * widthRate);
        
        var contentHeight = (int)(height * heightRate);
        // The height is the smaller of the scaled plate height and the font size: a height of 100
        // at rate 0.3 gives 30, so a font size of 24 yields 24.
        if (contentHeight < brimmedFont.fontSize)
        {
            brimmedFont.height = contentHeight;
        }
        else
        {
            brimmedFont.height = brimmedFont.fontSize;
        }
        
        brimmedFont.transform.localPosition = new Vector3(0, height * yOffsetRate);
    }

    public void SetLevel(PlateMasterData masterData)
    {
        brimmedFont.text = masterData.KariKariLimit.ToString();
        // Master data colour channels run from 0 to 255 and are divided by 255 into Unity's 0 to 1
        // range.
        var col = new Color(masterData.fontR / 255f, masterData.fontG / 255f, masterData.fontB / 255f);
        brimmedFont.brimmedColor = col;
    }

	void Update () 
    {
	
	}
}
