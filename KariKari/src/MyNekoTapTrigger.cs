/*
 * Passes a press on its widget collider to the onTap delegate, and lets callers resize the widget.
 */
using UnityEngine;

[RequireComponent( typeof( UIWidget ) ) ]
[RequireComponent( typeof( BoxCollider ) ) ]
public class MyNekoTapTrigger : MonoBehaviour
{
    public delegate void _OnTap();

    [SerializeField]
    private BoxCollider boxCollider;
    [SerializeField]
    private UIWidget uiwidget;

    public _OnTap onTap;

    void OnPress(bool isDown)
    {
        // Only a press-down fires the delegate. A release, or a press with no delegate assigned,
        // does nothing.
        if (isDown && onTap != null)
        {
            onTap();
        }
    }

    public void UpdateSize(int fixWidth, int fixHeight, bool updateLocalPosition = true)
    {
        uiwidget.width = fixWidth;
        uiwidget.height = fixHeight;

        if (updateLocalPosition)
        {
            // Lifting by half the height puts the widget's center at that height; for example, a
            // height of 100 places it at y 50.
            transform.localPosition = new Vector3(0, fixHeight * 0.5f, 0);
        }
    }
}
