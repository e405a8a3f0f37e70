/*
 * Keeps three static lookup tables that the static constructor fills once: integer keys to scale
 * factors, integer keys to names, and names to code pages. The lookup methods fall back to a
 * default value instead of throwing on an unknown key. Only AddName changes a table after startup,
 * and it only adds names for new keys. LookupName also sends related keys to a shared entry, and
 * FindKeyByName searches the name table in reverse, from name to key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal sealed class CharsetLookup
{
	/// <summary>
	/// Keys run from -7 to 7. Keys -7 to -3 all share 0.5 and keys 5 to 7 share 2.75, so the curve
	/// is flat at both ends.
	/// </summary>
	private static Dictionary<int, float> scaleFactors;

	private static Dictionary<int, string> names;

	/// <summary>
	/// Several names map to the same code page. For example, three entries map to 20127, the same
	/// value GetEncoding falls back to.
	/// </summary>
	private static Dictionary<string, int> codePages;

	static CharsetLookup()
	{
		scaleFactors = new Dictionary<int, float>();
		names = new Dictionary<int, string>();
		codePages = new Dictionary<string, int>();
		float smallScale = 0.5f;
		float largeScale = 2.75f;
		scaleFactors.Add(-7, smallScale);
		scaleFactors.Add(-6, smallScale);
		scaleFactors.Add(-5, smallScale);
		scaleFactors.Add(-4, smallScale);
		scaleFactors.Add(-3, smallScale);
		scaleFactors.Add(-2, 0.75f);
		scaleFactors.Add(-1, 0.875f);
		scaleFactors.Add(0, 1f);
		scaleFactors.Add(1, 1.25f);
		scaleFactors.Add(2, 2f);
		scaleFactors.Add(3, 2.25f);
		scaleFactors.Add(4, 2.5f);
		scaleFactors.Add(5, largeScale);
		scaleFactors.Add(6, largeScale);
		scaleFactors.Add(7, largeScale);
		names.Add(0, ResourceStrings2.GetString(-923452639));
		names.Add(3, ResourceStrings2.GetString(-923521255));
		names.Add(4, ResourceStrings2.GetString(-923452484));
		names.Add(5, ResourceStrings2.GetString(-923522113));
		names.Add(52, ResourceStrings2.GetString(-923451711));
		names.Add(4362, ResourceStrings2.GetString(-922794746));
		names.Add(4168, ResourceStrings2.GetString(-923457759));
		names.Add(16602, ResourceStrings2.GetString(-923316577));
		names.Add(4113, ResourceStrings2.GetString(-922794729));
		names.Add(4101, ResourceStrings2.GetString(-922794728));
		names.Add(4140, ResourceStrings2.GetString(-923452980));
		names.Add(4116, ResourceStrings2.GetString(-923453034));
		names.Add(4099, ResourceStrings2.GetString(-923521255));
		names.Add(4197, ResourceStrings2.GetString(-922794263));
		names.Add(48, ResourceStrings2.GetString(-922794302));
		names.Add(4102, ResourceStrings2.GetString(-923452587));
		names.Add(4297, ResourceStrings2.GetString(-922794277));
		names.Add(16901, ResourceStrings2.GetString(-923522113));
		names.Add(16686, ResourceStrings2.GetString(-923445162));
		names.Add(4148, ResourceStrings2.GetString(-923451711));
		names.Add(31402, ResourceStrings2.GetString(-923521212));
		codePages.Add(ResourceStrings2.GetString(-922794481), 20127);
		codePages.Add(ResourceStrings2.GetString(-922794474), 20127);
		codePages.Add(ResourceStrings2.GetString(-922794467), 437);
		codePages.Add(ResourceStrings2.GetString(-922794013), 865);
		codePages.Add(ResourceStrings2.GetString(-922794007), 850);
		codePages.Add(ResourceStrings2.GetString(-922793985), 852);
		codePages.Add(ResourceStrings2.GetString(-922794043), 20127);
		codePages.Add(ResourceStrings2.GetString(-922794037), 770);
		codePages.Add(ResourceStrings2.GetString(-922794031), 1250);
		codePages.Add(ResourceStrings2.GetString(-922794024), 1111);
		codePages.Add(ResourceStrings2.GetString(-922794065), 920);
		codePages.Add(ResourceStrings2.GetString(-922794058), 919);
		codePages.Add(ResourceStrings2.GetString(-922794051), 28605);
		codePages.Add(ResourceStrings2.GetString(-922794108), 808);
		codePages.Add(ResourceStrings2.GetString(-922794102), 813);
		codePages.Add(ResourceStrings2.GetString(-922794096), 1254);
		codePages.Add(ResourceStrings2.GetString(-922794137), 857);
		codePages.Add(ResourceStrings2.GetString(-922794130), 882);
		codePages.Add(ResourceStrings2.GetString(-922794123), 20106);
		codePages.Add(ResourceStrings2.GetString(-922794116), 737);
		codePages.Add(ResourceStrings2.GetString(-922794173), 111);
		codePages.Add(ResourceStrings2.GetString(-922794166), 813);
		codePages.Add(ResourceStrings2.GetString(-922794160), 854);
		codePages.Add(ResourceStrings2.GetString(-922794201), 866);
		codePages.Add(ResourceStrings2.GetString(-922794194), 1124);
		codePages.Add(ResourceStrings2.GetString(-922794187), 916);
		codePages.Add(ResourceStrings2.GetString(-922794180), 856);
		codePages.Add(ResourceStrings2.GetString(-922794237), 862);
		codePages.Add(ResourceStrings2.GetString(-922794231), 151);
		codePages.Add(ResourceStrings2.GetString(-922794224), 1256);
		codePages.Add(ResourceStrings2.GetString(-922789657), 916);
	}

	/// <summary>
	/// Returns the distinct last characters of all code-page names, in the order they are first
	/// seen. 'M' is appended if no name ends with it, so the result always contains 'M'.
	/// </summary>
	public static char[] GetKeyEndChars()
	{
		List<char> list = new List<char>();
		foreach (string key in codePages.Keys)
		{
			if (!list.Contains(key[key.Length - 1]))
			{
				list.Add(key[key.Length - 1]);
			}
		}
		if (!list.Contains('M'))
		{
			list.Add('M');
		}
		return list.ToArray();
	}

	/// <summary>
	/// Any key outside -7 to 7 returns 0 instead of throwing.
	/// </summary>
	public static float GetScaleFactor(int key)
	{
		if (scaleFactors.ContainsKey(key))
		{
			return scaleFactors[key];
		}
		return 0f;
	}

	/// <summary>
	/// The first registration wins: a key already present, including a built-in one, keeps its
	/// existing name.
	/// </summary>
	public static void AddName(int key, string name)
	{
		if (!names.ContainsKey(key))
		{
			names[key] = name;
		}
	}

	public static string LookupName(int key)
	{
		string text = null;
		if (names.ContainsKey(key))
		{
			text = names[key];
		}
		// This branch runs only for a key below 4096 that has no name of its own. Keys at or above
		// 4096 with no entry return null directly.
		if (text == null && key < 4096)
		{
			// Probes key + 4096·i for i from 1 to 8. Any hit returns the name stored under key 3,
			// not the probed entry. For example, key 6 probes 4102, which exists, so names[3] is
			// returned.
			for (int i = 1; i < 9; i++)
			{
				text = null;
				if (names.ContainsKey(key + i * 4096))
				{
					text = names[key + i * 4096];
				}
				if (text != null)
				{
					break;
				}
			}
			if (text != null)
			{
				text = names[3];
				return text;
			}
			// If nothing matched, the key is written as a little-endian 16-bit value and only its
			// low byte is looked up. For example, key 261 (0x0105) has no probe hit, its low byte
			// is 5, and names[5] is returned.
			byte[] array = new byte[2];
			using (MemoryStream output = new MemoryStream(array))
			{
				using (BinaryWriter binaryWriter = new BinaryWriter(output))
				{
					binaryWriter.Write((short)key);
				}
			}
			text = null;
			if (names.ContainsKey(array[0]))
			{
				text = names[array[0]];
			}
		}
		return text;
	}

	/// <summary>
	/// An unknown name falls back to code page 20127. The match is case-sensitive, and a null name
	/// throws because Dictionary rejects null keys.
	/// </summary>
	internal static Encoding GetEncoding(string name)
	{
		int codepage = 20127;
		if (codePages.ContainsKey(name))
		{
			codepage = codePages[name];
		}
		return Encoding.GetEncoding(codepage);
	}

	/// <summary>
	/// Returns the key of the first entry, in the dictionary's enumeration order, whose name equals
	/// the argument. Several keys share one string (3 and 4099, 5 and 16901, 52 and 4148), so which
	/// of them is returned depends on that order. If nothing matches, it returns 3, and a null name
	/// throws on the Equals call.
	/// </summary>
	public static int FindKeyByName(string name)
	{
		foreach (KeyValuePair<int, string> item in names)
		{
			if (name.Equals(item.Value))
			{
				return item.Key;
			}
		}
		return 3;
	}
}
