/*
 * Asset that maps each AudioName to an AudioClip assigned in the inspector; AudioManager uses it
 * to turn names into clips for BGM, SE and voice playback.
 */
using UnityEngine;

[CreateAssetMenu]
public class AudioData : ScriptableObject
{
	/// <summary>
	/// Adding a member here also needs a matching field and case in GetAudioClip, or the lookup
	/// returns null.
	/// </summary>
	public enum AudioName{
		BgmSka,
		BgmHiphop,
		BgmPop,
		BgmReggae,
		BgmMain,
		BgmSub,
		SeWin,
		SeLose,
		SeButton,
	}

	[SerializeField]
	private AudioClip bgmSka;
	[SerializeField]
	private AudioClip bgmHiphop;
	[SerializeField]
	private AudioClip bgmPop;
	[SerializeField]
	private AudioClip bgmReggae;
	[SerializeField]
	private AudioClip bgmMain;
	[SerializeField]
	private AudioClip bgmSub;

	[SerializeField]
	private AudioClip seWin;
	[SerializeField]
	private AudioClip seLose;
	[SerializeField]
	private AudioClip seButton;

	/// <summary>
	/// オーディオの種類に対応するAudioClipを返す
	/// </summary>
	/// <returns>AudioClip</returns>
	/// <param name="name">オーディオの種類</param>
	public AudioClip GetAudioClip (AudioName name)
	{
		// Every enum member has a case, so the trailing null is reached only for a value outside
		// the enum, such as a cast integer. An unassigned field also yields null, which
		// AudioPlayer's clip checks log as an empty clip.
		switch (name) {
		case AudioName.BgmSka:
			return bgmSka;
		case AudioName.BgmHiphop:
			return bgmHiphop;
		case AudioName.BgmPop:
			return bgmPop;
		case AudioName.BgmReggae:
			return bgmReggae;
		case AudioName.BgmMain:
			return bgmMain;
		case AudioName.BgmSub:
			return bgmSub;
		case AudioName.SeWin:
			return seWin;
		case AudioName.SeLose:
			return seLose;
		case AudioName.SeButton:
			return seButton;
		}
		return null;
	}
}
