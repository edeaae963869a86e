/*
 * Creates the TotalResult screen under this object and watches it every frame. It calls
 * MapController.RestartGame once when the screen reaches its rebel step, and EndTotalResult once
 * when the screen ends. Initialize must supply the controller before either happens.
 */
using UnityEngine;

public class TotalResultWindow : MonoBehaviour {
	
    [SerializeField]
    private TotalResult totalResultPrefab;
    TotalResult totalResult;

    MapController mapController;

    bool isEnd;
    /// <summary>
    /// Each flag guards a single controller call: isReset is cleared after RestartGame, and isEnd
    /// is set after EndTotalResult.
    /// </summary>
    bool isReset = true;

    public void Initialize( MapController controller )
    {
        mapController = controller;
    }

    public void ShowTotalResult()
    {
        GameModel.Instance.HideInformationBar();

        // ResultWindow 生成
        totalResult = Instantiate(totalResultPrefab) as TotalResult;
        totalResult.transform.parent = transform;
        totalResult.transform.localScale = new Vector3(1f, 1f, 1f);
        totalResult.transform.localPosition = this.transform.localPosition;
        totalResult.gameObject.SetActive(true);

        //ResultWindow 表示
        totalResult.Open();
	}

    public void LogCompleteParamToAnalytics()
    {
        // totalResult is assigned only in ShowTotalResult, so that must run first.
        totalResult.LogCompleteParamToAnalytics();
    }

    void Update()
    {
        // False until ShowTotalResult creates the screen; Unity's bool conversion is also false
        // for a destroyed object.
        if (totalResult)
        {
            if (totalResult.isEnd() && !isEnd)
            {
                isEnd = true;
                
                mapController.EndTotalResult();
            }
            else if(totalResult.isRebel() && isReset)
            {
                mapController.RestartGame();

                isReset = false;
            }
        }
    }
}
