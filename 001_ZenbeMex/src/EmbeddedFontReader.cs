/*
 * Reads the package's font table part into the document's FontInfos collection, unless the load
 * options say to ignore embedded fonts. LoadEmbeddedFonts opens a part reader and hands each
 * matching child element to ReadFontInfo. ReadFontInfo takes its reader from the context, so it
 * depends on LoadEmbeddedFonts having opened the part first. Each child of a font element sets one
 * FontInfo field. Four of them go through ReadEmbeddedFont, which loads the related part's bytes
 * and attaches them to the FontInfo for one style.
 */
using ZenbeMex.Fonts;
using System;

internal static class EmbeddedFontReader
{
	internal static void LoadEmbeddedFonts(ReaderContext context)
	{
		if (context.GetLoadOptions().IgnoreEmbeddedFonts())
		{
			return;
		}
		// A null reader ends loading early, and in that case ClosePartReader is not called.
		ReaderBase2 reader = context.OpenPartReader(context.GetPackage().GetFontTablePart());
		if (reader == null)
		{
			return;
		}
		FontInfoCollection fonts = context.GetDocument().FontInfos;
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076404373)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076873786))
			{
				fonts.AddFontInfo(ReadFontInfo(context));
			}
			else
			{
				// Children that are not font elements are skipped whole, so the loop does not stop
				// inside their content.
				reader.SkipToEnd();
			}
		}
		context.ClosePartReader();
	}

	private static FontInfo ReadFontInfo(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		// The attribute falls back to an empty string, so a FontInfo is built even when the
		// attribute is missing.
		FontInfo fontInfo = new FontInfo(reader.GetAttribute(StringTable2.Lookup(-2076914704), string.Empty));
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076873786)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076404377))
			{
				string altName = reader.ReadValueString();
				if (StringHelper.IsValid(altName))
				{
					fontInfo.AltName = altName;
				}
			}
			else if (name == StringTable2.Lookup(-2076404335))
			{
				string panose = reader.ReadValueString();
				if (StringHelper.IsValid(panose))
				{
					fontInfo.Panose = ValueConverter8.HexToBytes(panose, 10);
				}
			}
			else if (name == StringTable2.Lookup(-2076316524))
			{
				string charset = reader.ReadValueString();
				if (StringHelper.IsValid(charset))
				{
					// The element's value is read as hex after a fixed substring is removed. If
					// that value is not valid, the code falls back to an attribute holding a
					// character-set name.
					fontInfo.Charset = ValueConverter8.ParseHexInt(charset.Replace(StringTable2.Lookup(-2076896511), string.Empty));
				}
				else
				{
					charset = reader.GetAttribute(StringTable2.Lookup(-2076404733), string.Empty);
					if (StringHelper.IsValid(charset))
					{
						fontInfo.SetCharacterSetName(charset);
						// The font state is notified only when the attribute path is taken.
						context.GetFontState().NotifyCharacterSetName();
					}
				}
			}
			else if (name == StringTable2.Lookup(-2076404290))
			{
				fontInfo.IsTrueType = !reader.ReadToggle();
			}
			else if (name == StringTable2.Lookup(-2076404308))
			{
				ReadEmbeddedFont(context, reader, fontInfo, EmbeddedFontStyle.Italic);
			}
			else if (name == StringTable2.Lookup(-2076404349))
			{
				fontInfo.Family = EnumStringConverter.ParseFontFamily(reader.ReadValueString());
			}
			else if (name == StringTable2.Lookup(-2076404270))
			{
				fontInfo.Pitch = WordEnumMappings.ParseFontPitch(reader.ReadValueString());
			}
			else if (name == StringTable2.Lookup(-2076404274))
			{
				// The 24-byte signature is filled from up to six attributes, each written at its
				// own 4-byte offset from 0 to 20. For example, the third recognised attribute
				// writes at offset 8. Unrecognised attributes leave their bytes at zero.
				fontInfo.SetSignature(new byte[24]);
				while (reader.HasAttributes())
				{
					string attributeName = reader.GetLocalName();
					int offset;
					if (attributeName == StringTable2.Lookup(-2076404688))
					{
						offset = 0;
					}
					else if (attributeName == StringTable2.Lookup(-2076404691))
					{
						offset = 4;
					}
					else if (attributeName == StringTable2.Lookup(-2076404646))
					{
						offset = 8;
					}
					else if (attributeName == StringTable2.Lookup(-2076404649))
					{
						offset = 12;
					}
					else if (attributeName == StringTable2.Lookup(-2076404660))
					{
						offset = 16;
					}
					else if (attributeName == StringTable2.Lookup(-2076404615))
					{
						offset = 20;
					}
					else
					{
						continue;
					}
					ValueConverter8.WriteHexBytes(reader.GetValue(), fontInfo.GetSignature(), offset);
				}
			}
			else if (name == StringTable2.Lookup(-2076404284))
			{
				ReadEmbeddedFont(context, reader, fontInfo, EmbeddedFontStyle.Regular);
			}
			else if (name == StringTable2.Lookup(-2076404247))
			{
				ReadEmbeddedFont(context, reader, fontInfo, EmbeddedFontStyle.Bold);
			}
			else if (name == StringTable2.Lookup(-2076404711))
			{
				ReadEmbeddedFont(context, reader, fontInfo, EmbeddedFontStyle.BoldItalic);
			}
			else
			{
				reader.SkipToEnd();
			}
		}
		return fontInfo;
	}

	private static void ReadEmbeddedFont(ReaderContext context, ReaderBase2 reader, FontInfo fontInfo, EmbeddedFontStyle style)
	{
		string relationshipId = reader.ReadValue();
		string key = reader.GetAttribute(StringTable2.Lookup(-2076404618), null);
		bool isSubsetted = reader.GetAttributeBool(StringTable2.Lookup(-2076404640), false);
		// The key transform runs on the raw part bytes before PrepareFontData, so PrepareFontData
		// always receives the transformed data when a key attribute is present.
		byte[] data = context.ReadPartBytes(relationshipId);
		if (key != null)
		{
			FontCipher.Deobfuscate(data, key);
		}
		data = context.PrepareFontData(data);
		fontInfo.SetEmbeddedFont(data, EmbeddedFontFormat.OpenType, style, isSubsetted);
	}
}
