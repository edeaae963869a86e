/*
 * A tappable facility icon. SetStatus dims the image only for NotBuyable and passes the status on
 * to the frame for its colour tween, and a press raises onTap.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UISprite))]
public class FacilityIcon : MonoBehaviour
{
	[SerializeField] public UISprite image;
	[SerializeField] public FacilityIconFrame iconFrame;

	public delegate void _OnTap();
	public _OnTap onTap;

	[SerializeField] private Color disabledColor;
	[SerializeField] private Color normalColor;

	public void SetImage(string imageName)
	{
		image.spriteName = imageName;
	}

	public void SetStatus(OneFacility.Status status)
	{	
		if (status == OneFacility.Status.NotBuyable)	//未購入状態
			SetDisableColor(true);
		else
			SetDisableColor(false);

		iconFrame.SetStatusColor(status);
	}

	private void SetDisableColor(bool isDisable)
	{
		if (isDisable)
			image.color = disabledColor;
		else
			image.color = normalColor;
	}

	private void OnPress(bool isDown)
	{
		// NGUI sends OnPress on both press and release; only the press-down fires onTap.
		if (isDown && onTap != null) { onTap(); }
	}
}
