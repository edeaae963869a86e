/*
 * Sets up the settings panel once: places it under the given parent, labels each button with
 * localized text and wires its action, seeds the BGM and SE sliders from the stored settings and,
 * in debug builds, adds a button to the debug scene. Close reverses what
 * SettingOpenButton.OpenWindow did and only deactivates the window, so it can be shown again.
 */
using UnityEngine;

public class SettingWindow : MonoBehaviour
{
    [SerializeField]
    private UIButton closeButton;

    [SerializeField]
    private UIButton mobageButton;

    [SerializeField]
    private UIButton inquiryButton;

    [SerializeField]
    private UIButton privacyPolicyButton;

    [SerializeField]
    private SlideButton bgmSetting;

    [SerializeField]
    private SlideButton seSetting;

    [SerializeField]
    private StaffRoll staffRoll;

    [SerializeField]
    private GameObject uiButtonPrefab;

    [SerializeField]
    private UILabel InquiryCaption;

    public void Initialize(GameObject parent)
    {
        // Reparenting keeps the world transform, so local position and scale are reset after it;
        // the world position set last then puts the window at the world origin whatever the
        // parent's position.
        this.transform.parent = parent.transform;
        this.transform.localPosition = new Vector3(0, 0, 0);
        this.transform.localScale = new Vector3(1, 1, 1);
        this.transform.position = new Vector3(0, 0, 0);

        InquiryCaption.text = GameModel.Instance.GetText("shift_inquiry");

        closeButton.GetComponentInChildren<UILabel>().text = LocalizationManager.GetText("closebutton");
        closeButton.onClick.Add(new EventDelegate(Close));

        mobageButton.GetComponentInChildren<UILabel>().text = LocalizationManager.GetText("shift_mobage");
        mobageButton.onClick.Add(new EventDelegate(ToMobage));

        inquiryButton.GetComponentInChildren<UILabel>().text = LocalizationManager.GetText("shift_inquiry");
        inquiryButton.onClick.Add(new EventDelegate(() =>
        {
            MobageSDKFacade.OpenDocument(MobageSDKFacade.MBG_DOCUMENT_TYPE.HELP);
        }));

        privacyPolicyButton.GetComponentInChildren<UILabel>().text = LocalizationManager.GetText("shift_privacyPolicy");
        privacyPolicyButton.onClick.Add(new EventDelegate(() =>
        {
            Application.OpenURL("http://sp.mbga.jp/_pf_privacy_policy?app_id=YOUR_APP_ID");
        }));

        staffRoll.Initialize();

        // The sliders start from the stored settings before onChanged is attached.
        bgmSetting.Initialize(GameModel.Instance.Setting.isEnableBGM());
        seSetting.Initialize(GameModel.Instance.Setting.isEnableSE());

        bgmSetting.onChanged = OnChangeBGM;
        seSetting.onChanged = OnChangeSE;

        DrawDebugButton();

    }

    void Close()
    {
        // Undoes OpenWindow: ad icons hidden, decide sound played, camera unlocked.
        GameModel.Instance.HideMobageAdIconList();
		AudioManager.Instance.PlayDecideNormal ();
		GameModel.Instance.Map.LockCamera (false);
        this.gameObject.SetActive(false);
    }

    void ToMobage()
    {
        MobageSDKFacade.ShowCommunityUI();
        Debug.Log("to mobage!");
    }

    void OnChangeSE(bool isEnable)
    {
        // Writes only when the value differs, so a drag that ends on the same side leaves the
        // setting untouched.
        if (GameModel.Instance.Setting.isEnableSE() != isEnable)
        {
            GameModel.Instance.Setting.SetEnableSE(isEnable);
        }
    }

    void OnChangeBGM(bool isEnable)
    {
        if (GameModel.Instance.Setting.isEnableBGM() != isEnable)
        {
            GameModel.Instance.Setting.SetEnableBGM(isEnable);
        }
    }

    void DrawDebugButton()
    {
        // Debug.isDebugBuild is true only in the editor and in development builds.
        if (Debug.isDebugBuild)
        {
            GameObject debugButtonObj = Instantiate(uiButtonPrefab) as GameObject;
            // Parented to the close button and placed 200 units to its left, so it moves with it.
            debugButtonObj.transform.parent = closeButton.transform;
            debugButtonObj.transform.localScale = new Vector3(1, 1, 1);
            debugButtonObj.transform.localPosition = new Vector3(-200, 0, 0);

            UIButton uiButton= debugButtonObj.GetComponent<UIButton>();
            uiButton.onClick.Add(new EventDelegate(()=>{
                SceneManager.GoToScene("DebugScene");
            }));

            UISprite uiSprite = debugButtonObj.GetComponent<UISprite>();
            uiSprite.width = 100;
            uiSprite.height = 50;
            uiSprite.depth = 101;

            UILabel uiLabel = debugButtonObj.GetComponentInChildren<UILabel>();
            uiLabel.text = GameModel.Instance.GetText("debug_button");
            uiLabel.fontSize = 15;
            // Label depth is one above the sprite, so the text draws over the button.
            uiLabel.depth = 102;
        }
    }
}
