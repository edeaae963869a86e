/*
 * On Start, hooks the button to OpenWindow and builds one hidden settings window under this
 * object's parent, reused for every opening. Opening locks the map camera, plays the decide sound
 * and shows the ad icon list; SettingWindow.Close undoes each of these.
 */
using UnityEngine;

public class SettingOpenButton : MonoBehaviour
{
    [SerializeField]
    private SettingWindow settingWindowPrefab;

    [SerializeField]
    private UILabel uiLabel;

    [SerializeField]
    private UIButton uiButton;

    private SettingWindow settingWindowInst;

    private void Initialize()
    {
        uiButton.onClick.Add(new EventDelegate(OpenWindow));

        settingWindowInst = Instantiate(settingWindowPrefab) as SettingWindow;
        settingWindowInst.Initialize(transform.parent.gameObject);
        settingWindowInst.gameObject.SetActive(false);
    }

    void OpenWindow()
    {
		GameModel.Instance.Map.LockCamera (true);
		AudioManager.Instance.PlayDecideNormal ();
        settingWindowInst.gameObject.SetActive(true);
        GameModel.Instance.ShowMobageAdIconList();
    }

    public void SetButtonEnable(bool isEnable)
    {
        uiButton.isEnabled = isEnable;
    }

    void Start()
    {
        Initialize();
    }
}
