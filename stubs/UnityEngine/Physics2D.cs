// Stand-in for Unity's 2D physics: box colliders on active objects send OnTriggerEnter2D / OnTriggerExit2D when they start or stop overlapping.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal virtual Vector2 Size { get { return Vector2.zero; } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public sealed class Rigidbody2D : Component { }

	public class Collision2D { }

	public class Collider : Component { }

	public class Collision { }

	public static class Physics2D
	{
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static bool Live(Collider2D c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

		static bool HasBody(Collider2D c) { return c.gameObject.GetComponentInParent<Rigidbody2D>() != null; }

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 ca = (Vector2)a.transform.position + a.offset, cb = (Vector2)b.transform.position + b.offset;
			// Rotation and scale are ignored here, unlike Unity, where they turn and resize a
			// BoxCollider2D.
			return Mathf.Abs(ca.x - cb.x) * 2 < a.Size.x + b.Size.x && Mathf.Abs(ca.y - cb.y) * 2 < a.Size.y + b.Size.y;
		}

		internal static void Step(GameObject[] world)
		{
			var colliders = world.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider2D>()).Where(Live).ToList();
			foreach (var pair in touching.ToArray())
			{
				if (Live(pair.Item1) && Live(pair.Item2) && Overlap(pair.Item1, pair.Item2)) continue;
				touching.Remove(pair);
				Notify(pair, "OnTriggerExit2D");
			}
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var pair = (colliders[i], colliders[j]);
					if (touching.Contains(pair) || touching.Contains((pair.Item2, pair.Item1))) continue;
					if (!HasBody(pair.Item1) && !HasBody(pair.Item2)) continue;
					if (!Overlap(pair.Item1, pair.Item2)) continue;
					touching.Add(pair);
					// Any overlapping pair with a body gets trigger messages, with no isTrigger
					// check; Unity sends these only when one collider is a trigger.
					Notify(pair, "OnTriggerEnter2D");
				}
		}

		static void Notify((Collider2D, Collider2D) pair, string message)
		{
			if (pair.Item1 && pair.Item2)
			{
				Engine.SendMessage(pair.Item1.gameObject, message, pair.Item2, true);
				Engine.SendMessage(pair.Item2.gameObject, message, pair.Item1, true);
			}
		}

		internal static void Clear() { touching.Clear(); }
	}
}
