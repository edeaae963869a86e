/*
 * Drives a group of UITweeners as one animation. PlayFoward and PlayBackward restart the tweeners,
 * reset the loop count and start a watcher coroutine. The watcher follows the least advanced
 * tweener each frame, restarts the group until the requested loop count is reached, and then runs
 * the onFinished delegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteTweener : MonoBehaviour
{
	// mainUISpriteを含め、このSpriteTweenerスクリプトが動作するUISpriteにアタッチされているUITweenクラスのを管理
	// このスクリプトが操作するのは、MainUISpriteだけと仮定する。(MainSpriteが親になってるもの)
	// この仮定は実装の都合上、成り立たせたい。。
	[SerializeField]
	private UITweener[] tweeners;
	[HideInInspector]
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>
	/// Progress of the slowest tweener, from 0 to 1, recomputed by UpdateTweenFactor.
	/// </summary>
	private float tweenFactor;
	private bool isFoward = true;
	private int nowLoopTime;
	private int loopTimes = 1;

	//-------------------------------------------------------------
	// プライベートな関数群
	//-------------------------------------------------------------
	public void SetTarget (GameObject target)
	{
		target.transform.parent = this.transform;
	}

	private void PlayFowardSub (bool isReset)
	{
		// Setting the factor to 0 restarts each tweener from its beginning rather than from where
		// it stopped.
		if (isReset) {
			foreach (UITweener tw in tweeners) {
				tw.tweenFactor = 0;
			}
		}

		foreach (UITweener tw in tweeners) {
			tw.enabled = true;
			tw.PlayForward ();
		}
	}

	private void PlayBackwardSub (bool isReset)
	{
		if (isReset) {
			foreach (UITweener tw in tweeners) {
				tw.tweenFactor = 1;
			}
		}

		foreach (UITweener tw in tweeners) {
			tw.enabled = true;
			tw.PlayReverse ();
		}
	}

	private void UpdateTweenFactor ()
	{
		// Starts from the end value and takes the minimum going forward, or the maximum going
		// backward, over all tweeners. For example, forward factors 0.4 and 0.9 give 0.4. With no
		// tweeners the end value stands.
		if (isFoward) {
			tweenFactor = 1.0f;
		} else {
			tweenFactor = 0.0f;
		}

		if (tweeners.Length == 0) {
			return;
		}

		// 一番遅いものを求める
		foreach (UITweener tw in tweeners) {
			if (isFoward) {
				if (tw.tweenFactor < tweenFactor) {
					tweenFactor = tw.tweenFactor;
				}
			} else {
				if (tw.tweenFactor > tweenFactor) {
					tweenFactor = tw.tweenFactor;
				}
			}
		}

		// 一番遅いものが終了していたら、ループをさせたい場合はループさせる
		if (isFoward) {
			// Example with loopTimes 2: the first finish makes nowLoopTime 1 and restarts every
			// tweener from 0. The second finish makes it 2, so tweenFactor stays 1 and the watcher
			// ends.
			if (tweenFactor >= 1.0f) {
				nowLoopTime++;
				if (nowLoopTime < loopTimes) {
					PlayFowardSub (true);
					tweenFactor = 0;
				}
			}
		} else {
			if (tweenFactor <= 0) {
				nowLoopTime++;
				if (nowLoopTime < loopTimes) {
					PlayBackwardSub (true);
					tweenFactor = 1;
				}
			}
		}
	}

	//-------------------------------------------------------------
	// パブリックな関数群
	//-------------------------------------------------------------

	public void PlayFoward (bool isReset = false, int _loopTimes = 1)
	{
		// The watcher is started by name, so stopping it by the same name keeps a replay from
		// running two watchers.
		StopCoroutine ("UpdateTweener");
		PlayFowardSub (isReset);
		// The counters are reset after the tweeners restart and before the first factor read, so a
		// replay counts its loops from zero.
		loopTimes = _loopTimes;
		nowLoopTime = 0;
		isFoward = true;
		UpdateTweenFactor ();
		StartCoroutine ("UpdateTweener");
	}

	public void PlayBackward (bool isReset = false, int _loopTimes = 1)
	{
		StopCoroutine ("UpdateTweener");
		PlayBackwardSub (isReset);
		loopTimes = _loopTimes;
		nowLoopTime = 0;
		isFoward = false;
		UpdateTweenFactor ();
		StartCoroutine ("UpdateTweener");
	}

	//-------------------------------------------------------------
	// Coroutine
	//-------------------------------------------------------------
	// ループを監視する処理。ループを監視するだけ
	// 移動発は、UITweenで行う

	private IEnumerator UpdateTweener ()
	{
		// Checks once per frame; when tweenFactor reaches the end of its direction (1 forward, 0
		// backward), every onFinished delegate runs once.
		while (isFoward ? tweenFactor < 1 : tweenFactor > 0) {
			UpdateTweenFactor ();
			yield return null;
		}
		EventDelegate.Execute (onFinished);
	}
}
