/*
 * Answers font queries from the property bag given at construction: whether a listed family name
 * matches, which embedded font files exist, and a two-bit style value. Family names may be stored
 * as strings or as names, and other entries are skipped. The same style integer is cast to both
 * System.Drawing.FontStyle and EmbeddedFontStyle.
 */
using System.Collections.Generic;
using ZenbeMex.Fonts;

internal sealed class EmbeddedFontInfo : ExportTargetBase
{
	private readonly PropertyBag2 source;

	internal EmbeddedFontInfo(PropertyBag2 source) : base(ExportContext4.Font)
	{
		this.source = source;
	}

	internal bool ContainsFamilyName(string name)
	{
		PropertyValue value = GetSource()[StringTable.GetString(1247103138)];
		if (value != null && value.GetValue() is FontItemList)
		{
			for (int i = 0; i < value.GetValue().Count(); i++)
			{
				Value2 item = value.GetValue()[i];
				ValueKind4 kind = item.GetKind();
				string familyName;
				// Entries of any other kind are skipped, so a list holding no strings or names
				// returns false.
				switch (kind)
				{
					case ValueKind4.String:
						familyName = ((EncodableObject)item).GetText();
						break;
					case ValueKind4.Name:
						familyName = ((ArgumentValue)item).GetName();
						break;
					default:
						continue;
				}
				// The match ignores case, so "arial" matches "Arial".
				if (StringHelper.EqualsIgnoreCase(name, familyName))
					return true;
			}
		}
		return false;
	}

	internal IList<EmbeddedFont> GetEmbeddedFiles()
	{
		PropertyValue value = GetSource()[StringTable.GetString(1247103169)];
		// Returns null when the entry is missing or holds something other than an
		// EmbeddedFontList.
		if (value != null && value.GetValue() is EmbeddedFontList)
			return ((EmbeddedFontList)value.GetValue()).GetFonts();
		return null;
	}

	internal System.Drawing.FontStyle GetFontStyle()
	{
		return (System.Drawing.FontStyle)GetStyleFlags();
	}

	internal EmbeddedFontStyle GetEmbeddedFontStyle()
	{
		return (EmbeddedFontStyle)GetStyleFlags();
	}

	internal override string Label()
	{
		return StringTable.GetString(1247613033) + GetSource().GetRule().GetText() + StringTable.GetString(1247613021);
	}

	internal PropertyBag2 GetSource()
	{
		return source;
	}

	private int GetStyleFlags()
	{
		// Bit 1 comes from the first flag and bit 2 from the second. With both on the result is 3,
		// which System.Drawing.FontStyle reads as Bold plus Italic.
		return (BorderHelper2.ReadBoolState(GetSource(), StringTable.GetString(1247207591)) == FontFlagValue.On ? 1 : 0)
			| (BorderHelper2.ReadFieldState(GetSource(), StringTable.GetString(1247207573)) == FontFlagValue.On ? 2 : 0);
	}
}
