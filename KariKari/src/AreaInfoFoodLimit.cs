using UnityEngine;

public class AreaInfoFoodLimit : MonoBehaviour {
	[SerializeField] private UILabel m_uiLabel;

	public void SetFoodLimit(int addFoodLimit)
	{
		m_uiLabel.text = "[FFFFFF]F Limit : [00FF00]+" + addFoodLimit;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
