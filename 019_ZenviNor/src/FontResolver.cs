/*
 * Resolves font names to GlyphFont objects from a table of label records keyed by hint and
 * sometimes by label. LoadFont builds one registry per requested name from the matching records
 * and caches it under syncRoot. The Find methods add fallbacks on top of LoadFont, and ClearCache
 * empties only that registry cache.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class FontResolver
{
	private readonly TableMap<LabelRecord2> records;

	private readonly object syncRoot;

	private readonly Dictionary<string, ObjectTypeRegistry> registries;

	private static readonly List<string> styleWords = new List<string>
	{
		ResourceStrings2.GetString(-923344725),
		ResourceStrings2.GetString(-923522513),
		ResourceStrings2.GetString(-923398808)
	};

	/// <summary>
	/// A record replaces an existing entry for its hint only when IsEnabled is true, while a new
	/// hint is always added. If the hint already held a record with a different label, the new
	/// record is also stored under its own label when that key is free. A source that throws stops
	/// at that point, and the next source is tried.
	/// </summary>
	private static TableMap<LabelRecord2> BuildRecordTable(StreamSourceBase2[] A_0)
	{
		TableMap<LabelRecord2> table = new TableMap<LabelRecord2>(false);
		FontSerializer serializer = new FontSerializer();
		foreach (StreamSourceBase2 obj in A_0)
		{
			try
			{
				LabelRecord2[] array = serializer.LoadItems(obj);
				if (array == null)
				{
					continue;
				}
				foreach (LabelRecord2 record in array)
				{
					LabelRecord2 value;
					if (!table.TryGetValue(record.GetHint(), out value) || record.IsEnabled())
					{
						table[record.GetHint()] = record;
					}
					if (value != null && value.GetLabel() != record.GetLabel() && !table.ContainsKey(record.GetLabel()))
					{
						table[record.GetLabel()] = record;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		return table;
	}

	/// <summary>
	/// On a miss, a few fixed names map to fixed substitutes and any other name maps to the family
	/// of a face built from it; the retry passes true as A_2.
	/// </summary>
	public GlyphFont FindFont(string A_0, FontStyle3 A_1, bool A_2)
	{
		GlyphFont font = LoadFont(A_0, A_1, A_2);
		if (font == null)
		{
			string A_3 = null;
			if (A_0 == ResourceStrings2.GetString(-923522498) || A_0 == ResourceStrings2.GetString(-923452484))
			{
				A_3 = ResourceStrings2.GetString(-923316577);
			}
			else if (A_0 == ResourceStrings2.GetString(-923522551))
			{
				A_3 = ResourceStrings2.GetString(-923522054);
			}
			else if (A_0 == ResourceStrings2.GetString(-923522531))
			{
				A_3 = ResourceStrings2.GetString(-923522101);
			}
			else if (A_0 == ResourceStrings2.GetString(-923522077))
			{
				A_3 = ResourceStrings2.GetString(-923522082);
			}
			else if (A_0 == ResourceStrings2.GetString(-923522058))
			{
				A_3 = ResourceStrings2.GetString(-923522130);
			}
			else
			{
				TryGetFamilyName(A_0, out A_3);
			}
			if (ConversionUtilities.HasText(A_3))
			{
				font = LoadFont(A_3, A_1, true);
			}
		}
		return font;
	}

	/// <summary>
	/// An ArgumentException from the face constructor gets one retry with style words removed. If
	/// no style word was found, the exception is rethrown, and like any other failure it turns into
	/// false with a null name.
	/// </summary>
	private static bool TryGetFamilyName(string A_0, out string A_1)
	{
		try
		{
			FontFace face;
			try
			{
				face = new FontFace(A_0);
			}
			catch (ArgumentException)
			{
				string stripped;
				if (!TryRemoveStyleWords(A_0, out stripped))
				{
					throw;
				}
				face = new FontFace(stripped);
			}
			A_1 = face.GetFamilyName();
			return true;
		}
		catch (Exception)
		{
			A_1 = null;
			return false;
		}
	}

	public GlyphFont FindDefaultFont(FontStyle3 A_0)
	{
		GlyphFont font = LoadFont(ResourceStrings2.GetString(-923522113), A_0, false);
		if (font == null)
		{
			font = LoadFont(GetDefaultFamily(), A_0, false);
		}
		return font;
	}

	public GlyphFont FindRegularFont()
	{
		foreach (LabelRecord2 record in records.Values)
		{
			GlyphFont font = LoadFont(record.GetLabel(), FontStyle3.Regular, false);
			if (font == null)
			{
				continue;
			}
			return font;
		}
		return null;
	}

	/// <summary>
	/// If building the registry fails, null is returned and nothing is cached, so the name is tried
	/// again on the next call. The flag passed to FindHandler is true only for bold-italic when A_2
	/// is false.
	/// </summary>
	public GlyphFont LoadFont(string A_0, FontStyle3 A_1, bool A_2)
	{
		ObjectTypeRegistry registry;
		lock (syncRoot)
		{
			if (!registries.TryGetValue(A_0, out registry))
			{
				try
				{
					registry = CreateRegistry(A_0);
					registries[A_0] = registry;
				}
				catch (Exception)
				{
					return null;
				}
			}
		}
		return registry.FindHandler(A_1, A_1 == (FontStyle3.Bold | FontStyle3.Italic) && !A_2);
	}

	public NamedBlob[] GetFontInfos()
	{
		NamedBlob[] array = new NamedBlob[records.Count];
		for (int i = 0; i < records.Values.Count; i++)
		{
			LabelRecord2 record = records.Values[i];
			array[i] = new NamedBlob(record.GetLabel(), (record.GetOwner() != null) ? record.GetOwner().eqhs : null);
		}
		return array;
	}

	public void ClearCache()
	{
		lock (syncRoot)
		{
			registries.Clear();
		}
	}

	/// <summary>
	/// Loads each record whose label or hint matches A_0 under RegionComparer.fffv, and keeps it
	/// only if HasFeature accepts A_0. A name with no matches gives an empty registry, which
	/// LoadFont still caches.
	/// </summary>
	private ObjectTypeRegistry CreateRegistry(string A_0)
	{
		ObjectTypeRegistry registry = new ObjectTypeRegistry(A_0);
		foreach (LabelRecord2 record in records.Values)
		{
			if (!RegionComparer.fffv(A_0, record.GetLabel()) && !RegionComparer.fffv(A_0, record.GetHint()))
			{
				continue;
			}
			FontSerializer serializer = new FontSerializer();
			GlyphFont font = serializer.LoadFrom(record.GetIcon(), record.GetHint());
			if (font.HasFeature(A_0))
			{
				registry.Register(font);
			}
		}
		return registry;
	}

	private static bool TryRemoveStyleWords(string A_0, out string A_1)
	{
		bool result = false;
		A_1 = null;
		// Words are lowercased before the Contains check, so styleWords entries must be lowercase
		// to match. Kept words are rejoined with spaces and the trailing space is trimmed, so "A B
		// C" with only "b" listed gives "A C" and true.
		StringBuilder stringBuilder = new StringBuilder(A_0.Length);
		string[] array = A_0.Split(new char[1]
		{
			' '
		});
		foreach (string text in array)
		{
			string text2 = text.ToLower();
			if (styleWords.Contains(text2))
			{
				result = true;
			}
			else
			{
				stringBuilder.Append(text).Append(' ');
			}
		}
		A_1 = stringBuilder.ToString();
		A_1 = A_1.TrimEnd(Array.Empty<char>());
		return result;
	}

	public static string GetDefaultFamily()
	{
		FontFace face = FontFace.CreatePlatformAlternate();
		return face.GetFamilyName();
	}
}
