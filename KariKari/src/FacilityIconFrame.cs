/*
 * Turns a facility status into the start and end colours of a TweenColor. Addable and Buyable
 * pulse toward yellow. NotBuyable and every other status get one colour for both ends, so they
 * stay steady.
 */
using UnityEngine;

public class FacilityIconFrame : MonoBehaviour
{
	[SerializeField] private TweenColor tweenColor;
    [SerializeField] public UISprite uiSprite;

    /// <summary>
    /// Channels are written as 0–255 values over 255, e.g. 94/255 ≈ 0.37.
    /// </summary>
    private Color buiedColor = new Color(94.0f / 255.0f, 198.0f / 255.0f, 202.0f / 255.0f);
    private Color addableColor = new Color(100.0f / 255.0f, 206.0f / 255.0f, 82.0f / 255.0f);
    private Color buyableColor = new Color(240.0f / 255.0f, 98.0f / 255.0f, 98.0f / 255.0f);
    private Color notBuyableColor = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f);
    private Color blinkColor = new Color(1.0f / 1.0f, 1.0f / 1.0f, 0.0f / 1.0f);

	public void SetStatusColor(OneFacility.Status status)
	{
		switch (status)
		{
		case OneFacility.Status.Addable:
			SetColor(addableColor, blinkColor);
			break;
		case OneFacility.Status.Buyable:
			SetColor(buyableColor, blinkColor);
			break;
		case OneFacility.Status.NotBuyable:
			SetColor(notBuyableColor, notBuyableColor);
			break;
		// Every status without its own case, including the limit states, shows the bought colour.
		default:
			SetColor(buiedColor, buiedColor);
			break;
		}
	}

	private void SetColor(Color from, Color to)
	{
		tweenColor.from = from;
		tweenColor.to = to;
	}
}
