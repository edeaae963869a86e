/*
 * Marks its area image with SetOquiped(true, true) whenever SetParam runs.
 */
using UnityEngine;

public class ResultGetArea : MonoBehaviour {

	[SerializeField]
	private AreaImage areaImage;

	public void SetParam(int areaID)
	{
		areaImage.SetOquiped( true, true );
	}
}
