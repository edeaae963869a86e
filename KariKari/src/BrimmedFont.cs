/*
 * A label drawn with a brim (outline) around its letters in brimmedColor.
 */
using UnityEngine;

public class BrimmedFont : UILabel
{
	public Color brimmedColor = Color.black;
}
