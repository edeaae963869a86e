/*
 * Unity component whose public methods each log a message, then ask the Mobage SDK facade to open
 * a specific platform document.
 */
using UnityEngine;

public class Agreement : MonoBehaviour {

public void OpenAgreementLite() {
	Debug.Log("Opening Agreement Lite");
	MobageSDKFacade.OpenDocument(MobageSDKFacade.MBG_DOCUMENT_TYPE.MBG_AGREEMENT_LITE);
}

public void OpenTOS() {
	Debug.Log("Opening TOS");
	MobageSDKFacade.OpenDocument(MobageSDKFacade.MBG_DOCUMENT_TYPE.MBG_TOS);
}
}
