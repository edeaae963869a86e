/*
 * Passes eat events from whoever calls OnEatTrigger to its subscriber, and fits its box collider
 * to the model's cat size.
 */
using UnityEngine;

public class MyNekoEatTrigger : MonoBehaviour 
{
	public delegate void _OnEatTrigger(Vector3 worldPostion);
	public _OnEatTrigger onEatTrigger;

	[SerializeField] private BoxCollider boxCollider = null;
	[SerializeField] private float heightRate = 0;
	[SerializeField] private float widthRate = 0;

	public void OnEatTrigger(Vector3 worldPosition)
	{
		if(onEatTrigger != null)
		{
			onEatTrigger(worldPosition);
		}
	}

	public void UpdatePositionAndSize()
	{
		int mynekoWidth = GameModel.Instance.MyNeko.GetWidthBase();
		int mynekoHeight = GameModel.Instance.MyNeko.GetHeightBase();

		// The box is the cat's width and height times the set rates; its centre is raised by half
		// the cat's height.
		boxCollider.transform.localScale = new Vector3(mynekoWidth * widthRate, mynekoHeight * heightRate, 1);
		boxCollider.transform.localPosition = new Vector3(0, mynekoHeight * 0.5f, 0);
	}
}
