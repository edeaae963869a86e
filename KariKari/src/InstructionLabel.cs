/*
 * On Start, fills the assigned label with the localized "instruction" scene text, and skips this
 * when no label is set.
 */
using UnityEngine;

public class InstructionLabel : MonoBehaviour {

	[SerializeField]
	private UILabel _InstructionLabel;

	// Use this for initialization
	private void Start () 
	{
		if( _InstructionLabel != null )
		{
			_InstructionLabel.text = LocalizationManager.GetSceneText("instruction");
		}
	}
}
