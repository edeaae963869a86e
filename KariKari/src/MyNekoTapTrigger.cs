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
        if (isDown && onTap != null)
        {
            onTap();
        }
    }

    public void UpdateSize(int fixWidth, int fixHeight, bool updateLocalPosition = true)
    {
        var width = fixWidth;
        var height = fixHeight;

        uiwidget.width = width;
        uiwidget.height = height;

        if (updateLocalPosition)
        {
            transform.localPosition = new Vector3(0, height * 0.5f, 0);
        }
    }
}
