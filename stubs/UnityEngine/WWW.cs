// Stand-in for Unity's WWW: reads a local path or file:// URL at once (no network); waited on as a yield instruction.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		byte[] data = new byte[0];

		public WWW(string url)
		{
			try
			{
				string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
				if (Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && !uri.IsFile)
				{
					error = "Cannot connect to destination host";
				}
				else if (!File.Exists(path))
				{
					error = "Couldn't open file " + path;
				}
				else
				{
					data = File.ReadAllBytes(path);
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is UriFormatException || e is ArgumentException)
			{
				error = e.Message;
			}
			isDone = true;
		}

		public bool isDone { get; private set; }

		// Null when the load succeeded.
		public string error { get; private set; }

		// Empty when the load failed.
		public byte[] bytes { get { return data; } }

		public override bool keepWaiting { get { return !isDone; } }

		// Escapes as Unity does: UTF-8, spaces as '+', control, non-ASCII and @&;:<>=?"'/\!#%+$,{}|^[]` bytes as
		// lowercase %xx.
		public static string EscapeURL(string s)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
	}
}
