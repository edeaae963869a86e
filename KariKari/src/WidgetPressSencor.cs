/*
 * Passes NGUI's OnPress and OnDoubleClick messages on this widget to the assignable onPress and
 * onDoubleTap delegates, and skips any delegate that is unset.
 */
using System;
using UnityEngine;

/**
 * UIWidgetにアタッチして、
 * 押す、押さないを通知するクラス
 */
public class WidgetPressSencor : MonoBehaviour
{
	public Action<bool> onPress = null;
	public Action onDoubleTap = null;

#region UIWidget
	private void OnPress(bool isDown)
	{
		if (onPress != null) {
			onPress(isDown);
		}
	}

	private void OnDoubleClick()
	{
		if (onDoubleTap != null) {
			onDoubleTap();
		}
	}
#endregion
	}
