/*
 * Shows and hides a balloon through named Animator states. Open and Close act only from matching
 * states, so repeated calls don't restart an animation, and re-enabling replays the last state
 * played.
 */
using UnityEngine;

public class BaseBalloon : MonoBehaviour
{
	// 以下インスペクタより適用
	[SerializeField] protected Animator animator;

	public void Initialize()
	{
		PlayState("hide");
	}

	public void Open()
	{
		AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
		if (stateinfo.IsName("close") || stateinfo.IsName("hide"))
		{
			PlayState("open");
		}
	}

	public void Close()
	{
		AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
		if (stateinfo.IsName("open") || stateinfo.IsName("idle"))
		{
			PlayState("close");
		}
	}

	private void PlayState(string stateName)
	{
		animator.Play(stateName);
		lastPlayState = stateName;
	}

    // 一時非表示からアクティブになった時に、Animatorの状態を前回の状態にする。
    protected string lastPlayState;

    void OnEnable()
    {
        animator.Play(lastPlayState);
    }
}
