using UnityEngine;

/// <summary> UI下部合わせ </summary>
public class UguiMinLower : UILowerSpaceFitter
{
}
