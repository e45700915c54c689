/*
 * Adds a listener on Start that plays the button sound effect through AudioManager each time the
 * attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

// ボタンクリックSE音
[RequireComponent(typeof(Button))]
public class ButtonClickSound : MonoBehaviour
{
	/// <summary> 開始 </summary>
	public void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        	{
				// SEを鳴らす
				AudioManager.Instance.PlaySe(AudioData.AudioName.SeButton);
        	});
    }
}
