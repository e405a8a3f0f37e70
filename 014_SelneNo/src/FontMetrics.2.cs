/// <summary>
/// Answers font measurement queries for a TrueTypeFont from the tables of the directory its
/// GetTableDirectory returns, and uses a fixed fallback when a table is missing. Glyph advances
/// come from GetOffset and are divided by GetFlags, which is the post table's GetUnitsPerEm or
/// 1000; Interpolate then scales them by font size. GetY, GetHeight and GetScale read the
/// GetGsubTable table first and fall back to GetX, GetWidth and GetAngle, which read the
/// GetKerningTable table. The setters write through to those tables and do nothing when the table
/// is absent. The bounds box and the scaling matrix are each built once, under separate locks, and
/// then cached.
/// </summary>
internal sealed class FontMetrics : LayoutValueBase
{
	private TrueTypeFont font;

	private FontFile fontFile;

	private BoundsBox bounds;

	private AffineMatrix3 transform;

	private PlatformEncodingRecord encodingRecord;

	private readonly object boundsLock = new System.Object();

	private readonly object transformLock = new System.Object();

	internal FontMetrics(TrueTypeFont font)
	{
		this.font = font;
		this.fontFile = font.GetTableDirectory();
		// When the directory or the OS/2 table is missing, or no record matches, encodingRecord
		// stays null and GetGlyphRatio returns 0 for every character.
		if (fontFile != null && fontFile.GetOs2Table() != null)
		{
			PlatformEncodingRecord[] records = fontFile.GetOs2Table().FindEncodingRecords(3, 1);
			if (records != null && records.Length != 0)
			{
				// Only the first matching record is used.
				this.encodingRecord = records[0];
			}
		}
	}
	internal double GetGlyphRatio(char code)
	{
		if (this.encodingRecord != null && code != 0)
		{
			int gid = (int)this.encodingRecord.GetIndex(code);
			// Maps the character to a glyph id through the record, then divides that glyph's
			// advance by GetFlags; for example, an advance of 1024 with 2048 units gives 0.5.
			return this.GetOffset(new UIntValue((uint)gid)) / (double)this.GetFlags();
		}
		return 0d;
	}
	public override double GetOffset(ValueObjectBase t)
	{
		UIntValue glyphId = t as UIntValue;
		if (glyphId != null)
		{
			double advance = 0;
			// A CFF metrics list with exactly one entry supplies the advance for every glyph id,
			// whatever its value.
			if (this.fontFile.GetCffTable() != null && this.fontFile.GetCffTable().GetMetrics().GetCount() == 1)
			{
				advance = this.fontFile.GetCffTable().GetMetrics().GetEntry(0).GetAdvanceWidth();
			}
			else if (this.fontFile.GetCffTable() != null)
			{
				// Ids inside the list use their own entry. Ids past its end but below the
				// GetMaxProfile glyph count get the default advance, and any other id gets 0.
				if (glyphId.GetValue() <= this.fontFile.GetCffTable().GetMetrics().GetCount() - 1)
				{
					advance = this.fontFile.GetCffTable().GetMetrics().GetEntry((int)glyphId.GetValue()).GetAdvanceWidth();
				}
				else
				{
					if (this.fontFile.GetMaxProfile() != null && glyphId.GetValue() < this.fontFile.GetMaxProfile().GetGlyphCount())
					{
						advance = this.fontFile.GetCffTable().GetDefaultAdvance();
					}
				}
			}
			else if (this.fontFile.GetKerningTable() != null)
			{
				// Without a CFF table every glyph gets the same value, GetAdvanceWidthMax; with
				// neither table the advance is 0.
				advance = this.fontFile.GetKerningTable().GetAdvanceWidthMax();
			}
			return advance;
		}
		return base.GetOffset(t);
	}
	public override double Interpolate(string text, double fontSize)
	{
		double advance = 0;
		// Without an OS/2 table the result is 0 for any text.
		if (this.fontFile.GetOs2Table() != null)
		{
			for (int i = 0; i < text.Length; i++)
			{
				ValueObjectBase ch = this.font.GetCreator().GetGlyph(text[i]);
				if (ch != null)
				{
					// Each advance is first expressed per 1000 units, and the total is then scaled
					// to font size. For example, advances of 1024 and 512 at 2048 units give 500 +
					// 250 = 750, and at size 12 the result is 750 * 12 / 1000 = 9. Characters with
					// no glyph add nothing.
					advance += this.GetOffset(ch) / this.GetFlags() * 1000d;
				}
			}
		}
		return advance * fontSize / 1000d;
	}
	public override double GetX()
	{
		if (this.fontFile.GetKerningTable() != null)
		{
			return this.fontFile.GetKerningTable().GetAscender();
		}
		return 0d;
	}
	public override void SetX(double p)
	{
		if (this.fontFile.GetKerningTable() != null)
		{
			// The cast to short drops any fractional part before the value is stored.
			this.fontFile.GetKerningTable().SetAscender((short)p);
		}
	}
	public override double GetWidth()
	{
		if (this.fontFile.GetKerningTable() != null)
		{
			return this.fontFile.GetKerningTable().GetDescender();
		}
		return 0d;
	}
	public override void SetWidth(double p)
	{
		if (this.fontFile.GetKerningTable() != null)
		{
			this.fontFile.GetKerningTable().SetDescender((short)p);
		}
	}
	public override double GetY()
	{
		if (this.fontFile.GetGsubTable() != null)
		{
			return this.fontFile.GetGsubTable().GetAscender();
		}
		// So without the GetGsubTable table, callers get the GetKerningTable value, or 0 when that
		// table is also missing.
		return GetX();
	}
	public override void SetY(double p)
	{
		if (this.fontFile.GetGsubTable() != null)
		{
			this.fontFile.GetGsubTable().SetAscender((short)p);
		}
	}
	public override double GetHeight()
	{
		if (this.fontFile.GetGsubTable() != null)
		{
			return this.fontFile.GetGsubTable().GetDescender();
		}
		return GetWidth();
	}
	public override void SetHeight(double p)
	{
		if (this.fontFile.GetGsubTable() != null)
		{
			this.fontFile.GetGsubTable().SetDescender((short)p);
		}
	}
	public override double GetAngle()
	{
		if (this.fontFile.GetKerningTable() != null)
		{
			return this.fontFile.GetKerningTable().GetLineGap();
		}
		return 0d;
	}
	public override double GetScale()
	{
		if (this.fontFile.GetGsubTable() != null)
		{
			return this.fontFile.GetGsubTable().GetLineGap();
		}
		return GetAngle();
	}
	public override BoundsBox GetShape()
	{
		if (this.bounds == null)
		{
			// The second null test inside the lock stops two threads that both saw null from each
			// building a box.
			lock (boundsLock)
			{
				if (this.bounds == null)
				{
					if (this.fontFile.GetPostTable() != null)
					{
						this.bounds = new BoundsBox(fontFile.GetPostTable().GetXMin(), fontFile.GetPostTable().GetYMin(), fontFile.GetPostTable().GetXMax(), fontFile.GetPostTable().GetYMax());
						return this.bounds;
					}
					else
					{
						// With no post table the box is all zeros; it is cached like a real one
						// and never rebuilt.
						this.bounds = new BoundsBox(0d, 0d, 0d, 0d);
					}
				}
			}
		}
		return this.bounds;
	}
	public override AffineMatrix3 GetPoint()
	{
		if (this.transform == null)
		{
			lock (transformLock)
			{
				if (this.transform == null)
				{
					// Scales both axes by 1/GetFlags with no translation; for example, 1000 units
					// gives 0.001. The matrix is built once, so a later SetFlags does not change
					// it.
					this.transform = new AffineMatrix3(new double[] { 1d / (double)this.GetFlags(), 0d, 0d, 1d / (double)this.GetFlags(), 0d, 0d });
				}
			}
		}
		return this.transform;
	}
	public override double Distance(ValueObjectBase glyph1, ValueObjectBase glyph2)
	{
		// Pairs held by this object take precedence. Otherwise the vertical header's kerning data
		// is asked, and with neither the distance is 0.
		if (this.KerningPairs.Count > 0)
		{
			return base.Distance(glyph1, glyph2);
		}
		if (this.fontFile.GetVerticalHeader() != null && this.fontFile.GetVerticalHeader().GetKerning().KerningPairs.Count > 0)
		{
			return this.fontFile.GetVerticalHeader().GetKerning().Distance(glyph1, glyph2);
		}
		return 0d;
	}
	public override uint GetFlags()
	{
		if (this.fontFile.GetPostTable() == null)
		{
			// 1000 is the divisor used by GetGlyphRatio, Interpolate and GetPoint when the post
			// table is missing.
			return 1000;
		}
		else
		{
			return this.fontFile.GetPostTable().GetUnitsPerEm();
		}
	}
	public override void SetFlags(uint p)
	{
		if (this.fontFile.GetPostTable() != null)
		{
			this.fontFile.GetPostTable().SetUnitsPerEm(p);
		}
	}
	internal override int GetIndex(ValueObjectBase t)
	{
		UIntValue glyphId = t as UIntValue;
		if (glyphId != null)
		{
			// Glyph ids are keyed by their numeric value, so two UIntValue objects with the same
			// id give the same index; other values use their own hash code.
			return glyphId.GetValue().GetHashCode();
		}
		return t.GetHashCode();
	}
}
