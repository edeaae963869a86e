/*
 * Runs a ticker of master-data messages of one type. The first message shows at once; with two or
 * more, each is held 5 s, slid up 50 units out of view, swapped and slid back in from 50 below,
 * about 6 s per message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class InformationBar : MonoBehaviour {
	private const float outTextPositionY = 50f;

	[SerializeField]
	private BrimmedFont informationText;

	//マスタから渡されるデータ
	private List<InformationMasterData> textDatas			 = new List<InformationMasterData>();
	private int currentIndex;
	private Action moveCallBack;

	public void ShowInformationBar(string type){

		HideInformationBar();


		textDatas.Clear();
		//データ取得
		textDatas = GameModel.Instance.InformationMaster.Data.FindAll(x=>x.Type == type);

		// With no matching messages, the current text slides out and is cleared once the move
		// completes.
		if(textDatas.Count == 0 ){
			TextMove(true, ()=>{
				informationText.text = string.Empty;
			});
			StopAllCoroutines();
			return;
		}

		informationText.transform.localPosition = new Vector3(informationText.transform.localPosition.x,
		                                                      0,
		                                                      0);
		currentIndex = 0;
		informationText.text = textDatas[currentIndex].Text;
		//データが複数あるならカルーセルを始める
		if(textDatas.Count > 1){
			StartCoroutine("UpdateText");
		}
	}

	public void HideInformationBar(){
		textDatas.Clear();
		StopAllCoroutines();
		// The pending slide and its callback go too, so they never run on the next list.
		iTween.Stop(informationText.gameObject);
		moveCallBack = null;
	}

	/// <summary>
	/// The coroutine ends once the first slide starts, and the slide-in callback starts it again.
	/// The index wraps, so with 3 messages index 2 goes back to 0.
	/// </summary>
	private IEnumerator UpdateText(){
		yield return new WaitForSeconds(5);
		TextMove(true, ()=>{
			currentIndex++;
			if ( currentIndex >= textDatas.Count ) {
				currentIndex = 0;
			}
			informationText.text = textDatas[currentIndex].Text;
			informationText.transform.localPosition = new Vector3(informationText.transform.localPosition.x,
			                                                      -outTextPositionY,
			                                                      0);
			TextMove(false, ()=>{
				StartCoroutine("UpdateText");
			});
		});
	}

	private void TextMove(bool isOut, Action callback){
		// Only one callback is kept: a new move replaces it, and iTween.Stop cancels the earlier
		// tween, so at most one MoveComplete is pending.
		moveCallBack = callback;
		iTween.Stop(informationText.gameObject);
		
		Hashtable param = new Hashtable();
		param.Add("y", isOut?outTextPositionY:0f);
		param.Add("time", 0.5f);
		param.Add("islocal", true);
		param.Add("easetype", iTween.EaseType.easeOutSine);
		param.Add ("oncompletetarget", gameObject);
		param.Add("oncomplete","MoveComplete");
		
		iTween.MoveTo(informationText.gameObject, param);
	}

	private void MoveComplete(){
		if(moveCallBack != null ){
			moveCallBack();
		}
	}

}
