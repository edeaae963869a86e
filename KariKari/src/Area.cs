using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Area : MonoBehaviour
{

	public int areaID;

	[SerializeField]
	public AreaImage areaImage;

	[SerializeField]
	private UIButton button = null;
	private AreaMap AreaMap;

	//클릭의 경우에만 OnButtonClick 함수로 돌아옵니다.
	//테스팅을 위해서 onDoubleTap 이벤트를 만듬.
	public System.Action onDoubleTap;
	//더블 탭, 롱프레스 등이 발생했을 때는 이 변수를 true로 설정합니다.
	bool isLockSelect = false;

	public void Initialize(AreaMap areaMap)
	{
		this.AreaMap = areaMap;

		bool isOccu = GameModel.Instance.Map.IsOccupiedArea(this.areaID);
		if (GameModel.Instance.Map.IsNeedOccupyAnimation() && GameModel.Instance.Map.LastOccupiedAreaID == areaID)
		{
			isOccu = false;
		}

		this.OnOccupy(isOccu, false);
		if (this.button != null)
		{
			this.button.onClick.Add(new EventDelegate(() => { this.OnButtonClick(); }));

			//신규 AddComponent!
			var sencor = button.gameObject.AddComponent<WidgetPressSencor>();
			sencor.onPress = OnPress;
			sencor.onDoubleTap = OnDoubleTap;
		}
		isLockSelect = false;
	}

	void OnDoubleTap()
	{
		if (onDoubleTap != null)
		{
			onDoubleTap();
		}
		isLockSelect = true;
	}

	/// <summary>
	/// 여기도 터치 Input 번짐 막는 부분이 생길 수 있음.. 우선 실시간 체크를 통하도록 설정했음
	/// </summary>
	void OnPress(bool isDown)
	{
		if(isDown)
		{
			isLockSelect = false;
		}
	}

	void OnButtonClick()
	{
		StartCoroutine(SelectAreaCheck());
	}

	/// <summary>
	/// OnButtonClick 은 Event시스템에 영향을 주기 때문에 WaitForEndOfFrame 이 필요함.
	/// </summary>
	IEnumerator SelectAreaCheck()
	{
		yield return new WaitForEndOfFrame();

		if(!isLockSelect)
		{
			this.AreaMap.OnSelectByAreaID(this);
		}
	}


	public void OnSelected()
	{
		this.areaImage.SetSelected(true);
	}

	public void OnUnselected()
	{
		this.areaImage.SetSelected(false);
	}

	public void OnSelectable(bool isAnime)
	{
		this.areaImage.SetSelectable(true, isAnime);
	}

	public void OnUnselectable(bool isAnime)
	{
		this.areaImage.SetSelectable(false, isAnime);
	}

	public void OnOccupy(bool isOccupied, bool isAnime)
	{
		this.areaImage.SetOquiped(isOccupied, isAnime);
	}

	public bool isOccupiedArea()
	{
		return areaImage.isOccupied();
	}
}
