/*
 * Hides the title screen and plays a sound on the first click; Initialize must supply the
 * controller beforehand.
 */
using UnityEngine;


public class TitleScreen : MonoBehaviour
{
    private KariKariController Controller;
    private bool isClicked;

    public void Initialize(KariKariController controller)
    {
        Controller = controller;
    }

    void OnClick()
    {
        // isClicked is never cleared, so later clicks do nothing.
        if (!isClicked)
        {
            AudioManager.Instance.PlayDecideStrong();
            isClicked = true;

            Controller.HideTitleScreen();
        }
    }
}
