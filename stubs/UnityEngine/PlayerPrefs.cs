// Stand-in for Unity's PlayerPrefs: key/value save data kept in "PlayerPrefs.txt" under Application.persistentDataPath,
// so a later launch sees what an earlier one saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		// Each value is an int, a float or a string. Null until the first access loads the file.
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = Load();
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void Save()
		{
			Write();
		}

		// Drops the in-memory values so the next access reads the file again, as a new launch would.
		internal static void Forget()
		{
			values = null;
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Write();
		}

		// One entry a line: a type tag (i, f or s), the key and the value, the last two in base64 of their UTF-8 text.
		static Dictionary<string, object> Load()
		{
			var loaded = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return loaded;
			}
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				try
				{
					string key = Decode(parts[1]);
					string text = Decode(parts[2]);
					switch (parts[0])
					{
						case "i": loaded[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
						case "f": loaded[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
						case "s": loaded[key] = text; break;
					}
				}
				catch (FormatException)
				{
					// A damaged line is dropped, as a lost preference would be.
				}
			}
			return loaded;
		}

		static void Write()
		{
			var text = new StringBuilder();
			foreach (KeyValuePair<string, object> entry in Values)
			{
				string tag = entry.Value is int ? "i" : entry.Value is float ? "f" : "s";
				string value = Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
				text.Append(tag).Append('\t').Append(Encode(entry.Key)).Append('\t').Append(Encode(value)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, text.ToString());
		}

		static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }

		static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }
	}
}
