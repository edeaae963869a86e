/*
 * Acts as a two-position switch on a UIScrollBar where 0 means enabled and 1 disabled. When a drag
 * ends it snaps to the nearer end (0.3 becomes 0 and enabled, 0.5 becomes 1 and disabled) and
 * reports the result through onChanged.
 */
using UnityEngine;

public class SlideButton : MonoBehaviour
{
    [SerializeField]
    private UIScrollBar scrollBar;

    public delegate void OnChanged(bool isEnable);
    public OnChanged onChanged;

    public void Initialize(bool isEnable)
    {
        scrollBar.onDragFinished += DragFinished;

        if (isEnable)
        {
            // 有効 は 0 なので注意
            scrollBar.value = 0;
        }
        else
        {
            scrollBar.value = 1;
        }
    }

    void DragFinished()
    {
        bool isEnable = false;

        if (scrollBar.value < 0.5f)
        {
            scrollBar.value = 0;
            isEnable = true;
        }
        else
        {
            scrollBar.value = 1f;
            isEnable = false;
        }

        if (onChanged != null)
        {
            onChanged(isEnable);
        }
    }
}
