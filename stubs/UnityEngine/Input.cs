// Stand-in for UnityEngine.Input: the touches are what the host set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		/// <summary>The fingers on the screen now, set by the host.</summary>
		public static readonly List<Touch> Touches = new List<Touch>();

		public static int touchCount { get { return Touches.Count; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= Touches.Count) throw new ArgumentException("Index out of bounds.");
			return Touches[index];
		}
	}
}
