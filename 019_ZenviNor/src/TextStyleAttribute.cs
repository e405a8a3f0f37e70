/// <summary>
/// Collects font name, character size, symbol set and writing mode elements and applies them to the
/// document state. Accept uses the writing mode when there is one, and otherwise sets the font from
/// name and size. WriteMarker writes the four elements in a fixed order followed by marker byte
/// 111, which GetName reports in hex.
/// </summary>
internal sealed class TextStyleAttribute : RecordBase4 {
		private ElementHolder2 fontNameRecord;
		private ElementHolder2 charSizeRecord;
		private ElementHolder2 symbolSetRecord;
		private ElementHolder2 writingModeRecord;
		public override void Accept(IDocumentState state)
		{
			float size;
			string fontName;
			FontGlyph glyph;
			if (writingModeRecord != null)
			{
				// A writing mode takes precedence, so font name and size are ignored. The mode's
				// first character is dropped before parsing.
				string mode = RecordBase4.GetString(writingModeRecord);
				TextFormatSpec spec = new TextFormatSpec();
				spec.IndexOf(mode.Substring(1));
				spec.Accept(state);
			}
			else if (fontNameRecord != null)
			{
				fontName = RecordBase4.GetString(fontNameRecord).Trim();
				// Without a size record nothing is applied.
				if (charSizeRecord != null)
				{
					size = (float)RecordBase4.GetFloat(charSizeRecord);
					// The size is scaled by the context's GetOpacity2 divided by the current
					// metrics scale: size 10, GetOpacity2 2 and scale 4 give 5.
					float scale = ((CanvasNode)state.GetContext()).GetOpacity2() / ((IRecordBuffer)state).GetCurrent().GetMetrics().GetScale();
					size *= scale;
					// Sizes above 32767 are skipped entirely.
					if (size <= 32767f)
					{
						glyph = ((PackageLoader)state.GetPackageLoader()).Find(fontName);
						// A found glyph is set as fill along with the size; otherwise the
						// controller applies the name and size.
						if (glyph != null)
						{
							state.GetHeader().SetFill(glyph, true);
							state.GetHeader().SetFontSize(size, true);
						}
						else
						{
							((TextStyleController)state.GetHeader()).ApplyFontNameAndSize(fontName, size);
						}
					}
				}
			}
		}
		public override string GetName()
		{
			return RecordBase4.ToHexString(111);
		}
		public override void WriteMarker(ExtendedBinaryWriter writer)
		{
			RecordBase4.WriteObject(fontNameRecord, writer);
			RecordBase4.WriteObject(charSizeRecord, writer);
			RecordBase4.WriteObject(symbolSetRecord, writer);
			RecordBase4.WriteObject(writingModeRecord, writer);
			writer.WriteByte(111);
		}
		protected internal override void WriteValue(ElementHolder2 holder)
		{
			// These are separate checks, so a matching holder replaces any earlier one of the same
			// kind.
			if (holder.GetPayload() == PrintCommand.FontName)
			{
				fontNameRecord = holder;
			}
			if (holder.GetPayload() == PrintCommand.CharSize)
			{
				charSizeRecord = holder;
			}
			if (holder.GetPayload() == PrintCommand.SymbolSet)
			{
				symbolSetRecord = holder;
			}
			if (holder.GetPayload() == PrintCommand.WritingMode)
			{
				writingModeRecord = holder;
			}
		}
		public ElementHolder2 GetFontName()
		{
			return fontNameRecord;
		}
		public void SetFontName(ElementHolder2 value)
		{
			fontNameRecord = value;
		}
		public ElementHolder2 GetCharSize()
		{
			return charSizeRecord;
		}
		public void SetCharSize(ElementHolder2 value)
		{
			charSizeRecord = value;
		}
		public ElementHolder2 GetSymbolSet()
		{
			return symbolSetRecord;
		}
		public void SetSymbolSet(ElementHolder2 value)
		{
			symbolSetRecord = value;
		}
		public ElementHolder2 GetWritingMode()
		{
			return writingModeRecord;
		}
		public void SetWritingMode(ElementHolder2 value)
		{
			writingModeRecord = value;
		}
	}
