/*
 * A font-subset writer that, when ComponentFactory.aphy() returns true, also builds a character
 * map. MarkCharacters feeds each character to that map before the base marks it, and Serialize
 * writes the map to the stream before the base's output. The constructor prepares the base's
 * character tracking with a minimum set to MaxCharCode and one presence flag per code.
 */
using System;

namespace Aspose.PSD
{
	internal sealed class TextFormatWriter : FontSubsetBase
	{
		private readonly CharacterMapBuilder characterMap;

		internal TextFormatWriter(RenderContext3 context, System.Drawing.FontStyle style, FontInfo font, ExportSettingsKind kind)
			: base(context, style, font, kind)
		{
			SetKerningData(new ExportInfoSection(context, this));
			SetMinChar((char)FontSubsetBase.MaxCharCode);
			// Holds one flag per code from 0 to MaxCharCode inclusive, hence the + 1.
			SetCharPresent(new bool[FontSubsetBase.MaxCharCode + 1]);
			// characterMap stays null when the switch is off, which is why every use checks the
			// switch again.
			if (IsCharacterMapEnabled())
			{
				characterMap = new CharacterMapBuilder(font, false, false);
			}
		}

		internal sealed override string GetDisplayName2()
		{
			return "WinAnsiEncoding";
		}

		public override void Serialize(System.IO.Stream stream)
		{
			if (IsCharacterMapEnabled())
			{
				characterMap.WriteTableWithOptions(stream, true, false);
			}
			base.Serialize(stream);
		}

		private bool IsCharacterMapEnabled()
		{
			return ComponentFactory.aphy();
		}

		internal sealed override void MarkCharacters(string text)
		{
			if (IsCharacterMapEnabled())
			{
				for (int i = 0; i < text.Length; i++)
				{
					char c = text[i];
					characterMap.GetGlyphIndex(c);
				}
			}
			base.MarkCharacters(text);
		}

		/// <summary>
		/// Example: a family "Arial Black" needing both bold and italic gives
		/// "ArialBlack,BoldItalic". Spaces are removed from the whole name, suffix included.
		/// </summary>
		protected override string BuildDisplayName()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(GetFamilyOrFallback());
			if (NeedsSyntheticBold() && this.NeedsSyntheticItalic())
			{
				stringBuilder.Append(",BoldItalic");
			}
			else if (NeedsSyntheticBold())
			{
				stringBuilder.Append(",Bold");
			}
			else if (this.NeedsSyntheticItalic())
			{
				stringBuilder.Append(",Italic");
			}
			return stringBuilder.Replace(" ", string.Empty).ToString();
		}
	}
}
