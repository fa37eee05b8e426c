/*
 * A short-lived message pop-up: SetTishikuangMessage sets the text and restarts the counter,
 * Update grows the scale by 0.3 per frame until it passes 1.5, and after 100 frames the pop-up
 * destroys itself and clears UiCtrl.Instance.TishikuangGONow.
 */
using UnityEngine;

public class TishikuangCtrl : MonoBehaviour {
    public UILabel Message;

	private int _ti;

    private float _scale = 0.1f;

	public void SetTishikuangMessage(string message)
	{
		_ti = 0;
        this.Message.text = message;
        this.transform.localScale = new Vector3(0.1f, 0.1f, 1);
	}

    // Update is called once per frame
    void Update()
    {
		
		_ti++;
		if (_ti >100) {
			Destroy(this.gameObject);
			//删除的时候需要把tishikuang为空
			Assets.Scripts.AddScripts.UiCtrl.Instance.TishikuangGONow = null;
		}

		if (_scale < 1.5f)
		{
			_scale += 0.3f;
			this.transform.localScale = new Vector3(_scale, _scale, 1);
		}


    }
}
