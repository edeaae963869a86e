/*
 * Sets the cat body sprite's name, square size and position offset, and reports its world corners.
 */
using UnityEngine;

public class NekoImage : MonoBehaviour
{
    [SerializeField]
    private UISprite nekoBody;

    public void SetImage(string imageName, int size, Vector3 offset)
    {
        nekoBody.spriteName = imageName;
        nekoBody.width = size;
        nekoBody.height = size;
        // offset is added, not assigned, so each call moves the sprite further from where it
        // already is.
        nekoBody.transform.localPosition += offset;
    }

    public Vector3[] GetCorners()
    {
        return nekoBody.worldCorners;
    }

}
