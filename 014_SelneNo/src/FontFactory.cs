/*
 * Builds Font objects for text fonts, falling back step by step when the preferred family or style
 * cannot be used. A static table, filled once from the installed fonts, maps family names to
 * families. CreateFont first tries a family obtained through the cleaner, unless the font was
 * loaded from one of the listed folders. Otherwise it falls back to a lookup by name. Style
 * selection substitutes the closest style the chosen family supports.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.IO;

internal static class FontFactory
{
	/// <summary>
	/// Keyed by family name. A later family with the same name replaces an earlier one.
	/// </summary>
	private static readonly Hashtable installedFamilies;

	static FontFactory()
	{
		installedFamilies = new Hashtable();
		using (InstalledFontCollection installed = new InstalledFontCollection())
		{
			foreach (FontFamily val2 in installed.Families)
			{
				installedFamilies[val2.Name] = val2;
			}
		}
	}

	public static Font CreateFont(TextFont a, FontFileCleaner b)
	{
		float num = a.akei();
		if (!IsInListedFolder(a))
		{
			try
			{
				// Any exception from this path is ignored and control falls through to the lookup
				// by name. The same happens when the result is null.
				FontFamily val = b.dids(a);
				if (val != null)
				{
					return new Font(val, num, SelectAvailableStyle(val, a.akec()), GraphicsUnit.Point);
				}
			}
			catch (Exception)
			{
			}
		}
		return CreateFontOrFallback(a.akeh(), num, a.akec());
	}

	public static Font CreateFontOrFallback(string a, float b, FontStyle c)
	{
		try
		{
			return new Font(a, b, c, GraphicsUnit.Point);
		}
		catch (Exception)
		{
			// Reached only when constructing by name throws. It looks for the named installed
			// family, then a family named by a table string, then any installed family.
			FontFamily val = FindFamily(a);
			FontStyle val2 = SelectAvailableStyle(val, c);
			return new Font(val.Name, b, val2, GraphicsUnit.Point);
		}
	}

	private static FontFamily FindFamily(string a)
	{
		FontFamily val = GetFamily(a);
		if (val == null)
		{
			val = GetFamily(StringTable.GetString(1522890052));
		}
		if (val == null)
		{
			// Hashtable order is unspecified, so which family is used here is arbitrary.
			val = GetFirstFamily();
		}
		if (val == null)
		{
			throw new InvalidOperationException(StringTable.GetString(1522542821));
		}
		return val;
	}

	private static FontStyle SelectAvailableStyle(FontFamily a, FontStyle b)
	{
		if (a.IsStyleAvailable(b))
		{
			return b;
		}
		// When a single style is missing, it first tries the Bold|Italic combination. For example,
		// Bold on a family offering only Regular and Bold Italic gives Bold|Italic. A missing
		// combination tries Italic, then Bold.
		switch (b)
		{
		case FontStyle.Bold:
		case FontStyle.Italic:
			if (a.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic))
			{
				return FontStyle.Bold | FontStyle.Italic;
			}
			break;
		case FontStyle.Bold | FontStyle.Italic:
			if (a.IsStyleAvailable(FontStyle.Italic))
			{
				return FontStyle.Italic;
			}
			if (a.IsStyleAvailable(FontStyle.Bold))
			{
				return FontStyle.Bold;
			}
			break;
		}
		// Every other request, including ones with Underline or Strikeout, falls back in the order
		// Regular, Bold, Italic, Bold|Italic. It throws only if the family supports none of these.
		if (a.IsStyleAvailable(FontStyle.Regular))
		{
			return FontStyle.Regular;
		}
		if (a.IsStyleAvailable(FontStyle.Bold))
		{
			return FontStyle.Bold;
		}
		if (a.IsStyleAvailable(FontStyle.Italic))
		{
			return FontStyle.Italic;
		}
		if (a.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic))
		{
			return FontStyle.Bold | FontStyle.Italic;
		}
		throw new InvalidOperationException(StringTable.GetString(1522542793));
	}

	private static FontFamily GetFamily(string a)
	{
		return (FontFamily)installedFamilies[a];
	}

	private static FontFamily GetFirstFamily()
	{
		foreach (object item in installedFamilies.Values)
		{
			return (FontFamily)item;
		}
		return null;
	}

	private static bool IsInListedFolder(TextFont a)
	{
		// Only fonts whose source is a FileStreamSource can match. The comparison uses the
		// directory part of that file's path, tested against each folder in the list.
		FileStreamSource val = a.akeb().coqi() as FileStreamSource;
		if (val == null)
		{
			return false;
		}
		string text = val.GetPath();
		string text2 = (GeneralUtils.HasText(text) ? Path.GetDirectoryName(text) : null);
		if (GeneralUtils.HasText(text2))
		{
			string[] array = FontFactory2.bajj().baiz();
			foreach (string text3 in array)
			{
				if (GeneralUtils.AreEqual(text2, text3))
				{
					return true;
				}
			}
		}
		return false;
	}
}
