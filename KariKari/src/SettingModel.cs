/*
 * Stores the BGM and sound effect switches in user data. With no user data loaded, both read as
 * enabled and changes are ignored.
 */
using UnityEngine;

public class SettingModel : ModelBase
{
	public SettingModel(UserDataRapper userData):base(userData){}

	
	public bool isEnableBGM(){
		if (data.userData == null) {
			
			return true;
		}
		
		return data.userData.enableBGM;
	}

	public bool isEnableSE(){
		if (data.userData == null) {
			
			return true;
		}
		return data.userData.enableSE;
	}

	public void SetEnableBGM(bool isEnable){
		if (data.userData == null) {
			
			return;
		}
		data.userData.enableBGM = isEnable;
		
		// Only the BGM switch notifies AudioManager.
		AudioManager.Instance.ToggleBGM();
	}

	public void SetEnableSE(bool isEnable){
		if (data.userData == null) {
			
			return;
		}
		data.userData.enableSE = isEnable;
	}
    
}
