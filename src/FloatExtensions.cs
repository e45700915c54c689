/*
 * Replaces an infinite or NaN float with a fallback, 0 by default; for example 1f/0f becomes 0,
 * while finite values pass through unchanged.
 */
using UnityEngine;

public static class FloatExtensions
{
    /// <summary>
    /// 値が無限もしくは、NaNの場合に、指定された値を返す拡張メソッド
    /// </summary>
    public static float GetValueOrDefault(this float self, float defaultValue = 0.0f)
    {
        if (float.IsInfinity(self) || float.IsNaN(self))
        {
            return defaultValue;
        }
        return self;
    }
}
