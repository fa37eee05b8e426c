/*
 * Starts the smoke effect on each cloud transform at start and stops it when the object is
 * disabled.
 */
using UnityEngine;

namespace Assets.Scripts.AddScripts

{
	public class FengmianBgCtrl : MonoBehaviour
	{

		public Transform[] Yuns;

		

		void Start(){

			foreach(Transform t in Yuns){

				ShanshuoCtrl.Instance.StartYanwu(t);

			}

		}

		

		void OnDisable(){

			ShanshuoCtrl.Instance.StopYanwu();

		}

	}

}
