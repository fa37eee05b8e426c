/*
 * Fills a confirmation dialog and forwards its clicks. Labels 0 and 1 hold the title and message,
 * labels 2 and 3 hold the button texts, and a null argument leaves its label unchanged. Clicks go
 * through SendMessage("OnClick") to the object set by SetSendMessageGO, so that object must be set
 * first.
 */
using UnityEngine;

namespace Assets.Scripts.AddScripts

{

	public class QuerenkuangCtrl : MonoBehaviour
	{

		public UILabel[] Labels;

		private GameObject _sendMessageGO ;

		
		public void SetSendMessageGO(GameObject go){

			_sendMessageGO = go;

		}



		public void ShowQuerenkuang(string title,string message,string btn1,string btn2,string btn1Name ){

			if(btn1Name != null){

				// Renames the first button's object so that the receiver's OnClick can switch on
				// its name.
				Labels [2].transform.parent.name = btn1Name;

			}

			if(title  != null){
				
				Labels [0].text = title;
				
			}

			if(message  != null){
				
				Labels[1].text = message;
				
			}

			if(btn1  != null){
				
				Labels[2].text = btn1;
				
			}

			if(btn2  != null){
				
				Labels[3].text = btn2;

			}



		}



		public void OnBtnClick(GameObject btnGO){

			_sendMessageGO.SendMessage ("OnClick", btnGO);

			Debug.Log (btnGO.name);

		}



	}

}
