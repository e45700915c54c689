/*
 * On Start, replaces a sibling UI Text's content with englishText when the language isn't
 * Japanese; an englishFontSize of 0 keeps the existing font size.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
	[Multiline]
	public string englishText;

    public int englishFontSize;

	private void Start ()
	{
		Text text = GetComponent<Text> ();
		if (!AppData.IsJapanese) {
			text.text = englishText;
            if(englishFontSize!=0)
                text.fontSize = englishFontSize;
		}
	}
}
