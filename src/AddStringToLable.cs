using UnityEngine;

public class AddStringToLable : MonoBehaviour {

	// Use this for initialization
	public string TargetString = string.Empty;
	UILabel _lable;

	int _targetStringLength;
	
	void Start () {
	
		_lable = transform.GetComponent<UILabel>();
		_targetStringLength = TargetString.Length;
	}
	
	// Update is called once per frame
	void Update () {
			
		if(_lable.text.Length < _targetStringLength || _lable.text.Substring(_lable.text.Length - _targetStringLength).Equals(TargetString) == false)
		{
		_lable.text += TargetString;
		}
	}
}
