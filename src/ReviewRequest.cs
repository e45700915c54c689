/*
 * Request opens a fixed Android store page; IsOver_IOS_10_3 always returns false.
 */
using UnityEngine;

/// <summary> レビュー依頼ClassF </summary>
public static class ReviewRequest 
{
	//--------------------------------------------------------------------------------
	/// <summary> レビュー依頼 </summary>
	public static void Request()
	{
		string url = "market://details?id=garrovel.pelrinix.FantasticStepsAR";
		Application.OpenURL(url);
	}

	public static bool IsOver_IOS_10_3 {
		get {
			return false;
		}
	}
}
