/*
 * Subclass of BaseBalloon that exposes a UISprite for the inspector.
 */
using UnityEngine;

public class FacilityBalloon : BaseBalloon
{
	[SerializeField] public UISprite uiSprite;
}
