using UnityEngine;

public class FoodTotal : MonoBehaviour
{
    public void SetValue(ulong value)
    {
        GetComponent<UILabel>().text = value.ToString() + " Food Total";
    }

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
