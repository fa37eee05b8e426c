using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Class that manages the use of fonts in game.
/// </summary>
public class I18NManager : MonoBehaviour {
	
	private static readonly List<string> LANGUAGES = new List<string>(){"Korean", "Simplified Chinese", "Japanese", "Russian"}; 
	private static string[] CHARS_TO_REMOVE = new string[]{"©"};
	
	public static I18NManager instance;
	public UIFont m_systemFont;
	
	private List<UILabel> m_localized = new List<UILabel>();
	
	public void Awake () 
	{
		if (instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	public void Start () 
	{
		AddSystemFont();
	}
	
	//select all labels and check for their font to verify if they need to be replaced.
	public void AddSystemFont()
	{
		if (LANGUAGES.Contains(PlayerData.m_language))
		{
			LocalizeLabels(FindObjectsOfType(typeof(UILabel)) as UILabel[]);
		}
	}
	
	/// <summary>
	/// Checks to see if a labels contents consist enterly out of ascii characters
	/// </summary>
	/// <returns>True if it does, false otherwise.</returns>
	/// <param name="input">Label text to check.</param>
	public bool ContainsOnlyASCII (string input)
	{
		foreach (string chars in CHARS_TO_REMOVE)				//remove all chars that are ignored by the check
		{
			input = input.Replace(chars, string.Empty);
		}
		
		string ascii = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(input)); //get the string as an ascii string
		if (ascii == input)							//and compare the original and the ascii string
		{
			return true;							//if the original and the altered are the same, it means the conversion didn't make any damage, which means the string is made out of ascii characters
		}
		
		return false;								//and it's not made out of ascii if not
	}
	
	/// <summary>
	/// Give a set of labels to known if they need new fonts or not
	/// </summary>
	/// <param name="labels">Set of labels to check, if no labels were found, the method ignores the request</param>
	public void LocalizeLabels (UILabel[] labels)
	{
		if (labels != null)
		{
			for (int i = 0; i < labels.Length; i++)
			{
				LocalizeLabel(labels[i]);
			}
		}
	}
	
	/// <summary>
	/// Check if a single label needs to be localized
	/// </summary>
	/// <param name="label">Label object to check</param>
	public void LocalizeLabel (UILabel label)
	{
		if (ContainsOnlyASCII(label.text) == false && m_localized.Contains(label) == false) //if the label contains non-ascii characters and it's not already localized
		{
			float scale = GetScaleModifierForLabel(label.gameObject.name);
			m_localized.Add(label);											//finally, add it to the list of localized labels so we don't check it again
		}
	}
	
	/// <summary>
	/// The original font is too big for i18n, we need to make some fonts smaller so the labels fit on the UI correctly
	/// </summary>
	/// <returns>Local scale modifier for the label</returns>
	/// <param name="labelName">Name of the label to scale.</param>
	private float GetScaleModifierForLabel (string labelName)
	{
		float scale = 1f;
		
		switch (labelName)								//depending on the label, return different values
		{
		case "TitleAbout": 
			scale = .5f;
			break;
		case "TitleCredits": 
		case "TitleOptions": 
		case "TitlePause":
			scale = .7f;
			break;
		case "ScreenTitle": 
			scale = .5f;
			break;
		case "LabelCopyrights": 
			scale = 1.5f;
			break;
		case "ItemDescriptionLabel":
			scale = 1.8f;
			break;
		case "BattleWonLabel":
			scale = .5f;
			break;
		case "FacebookBonusAreaLabel":
		case "TwitterBonusAreaLabel":
			scale = 1.6f;
			break;
		}
		
		return scale;
	}
}
