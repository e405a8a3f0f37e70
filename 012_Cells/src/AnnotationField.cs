/*
 * Wraps a drawing-layer shape whose data lives in two places: integer and string properties on
 * GetDrawingContext().agae(), and entries in the list reached through
 * GetOwner().GetStoreContext().ywr(). Property 16644 holds a one-based index into that list, which
 * GetEntry resolves for position, bytes and image kind. Property 262 holds flag bits, and property
 * 49413 holds stored text. A separate in-memory StateBits short carries further on/off options and
 * starts at 1. When Shadow content is present, its fields take precedence over the entry for text,
 * bytes, kind and display checks.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class AnnotationField : CellData
{
	internal bool NeedsRefresh;

	/// <summary>
	/// Set to true by SetName2; nothing in this class clears it.
	/// </summary>
	internal bool TextChanged;

	/// <summary>
	/// Last value given to SetStyle; it is kept after being rendered into the entry bytes.
	/// </summary>
	internal PreviewInfo preview;

	/// <summary>
	/// Bit set read and written by the Is/Set pairs below; the initial 1 means IsEnabled starts
	/// true.
	/// </summary>
	internal short StateBits = 1;

	/// <summary>
	/// Uses the OleObject kind and passes the owner again as the source argument.
	/// </summary>
	internal AnnotationField(ShapeCollection2 owner)
		: base(owner, ShapeKind4.OleObject, owner)
	{
	}

	internal AnnotationField(ShapeCollection2 owner, ShapeKind4 kind, object source)
		: base(owner, kind, source)
	{
	}

	public void SyncWith(AnnotationField source, CopyContext context)
	{
		base.CopyFrom(source, context);
		// Sets property 16644 to the value bqtn returns for the source's entry and index, also
		// passing whether both fields share the same presentation.
		SetIndex2(GetOwner().GetStoreContext().ywr().bqtn(source.GetEntry(), source.GetIndex3(), GetPresentation() == source.GetPresentation()));
	}

	public void SetLocation(int row, int column)
	{
		// Passes 0 for the two values that follow row and column in SetRawOffsets.
		SetRawOffsets(row, 0, column, 0);
	}

	internal CellFormat GetEntry()
	{
		// Property 16644 is one-based: 0 or below means no entry, and 3 maps to list element 2, or
		// to null if the list has only 2 items.
		int num = GetIndex3();
		if (num < 1)
		{
			return null;
		}
		if (num - 1 >= GetOwner().GetStoreContext().ywr().Count)
		{
			return null;
		}
		return GetOwner().GetStoreContext().ywr()[num - 1];
	}

	/// <summary>
	/// Returns the entry's Length as the row, or 0 when there is no entry.
	/// </summary>
	public int GetRow()
	{
		CellFormat entry = GetEntry();
		if (entry == null)
		{
			return 0;
		}
		return entry.Length;
	}

	/// <summary>
	/// Returns the entry's Offset as the column, or 0 when there is no entry.
	/// </summary>
	public int GetColumn()
	{
		CellFormat entry = GetEntry();
		if (entry == null)
		{
			return 0;
		}
		return entry.Offset;
	}

	internal int GetIndex3()
	{
		// An absent property reads as 0, which GetEntry treats as no entry.
		return GetDrawingContext().agae().GetInt(16644, 0);
	}

	internal void SetIndex2(int index)
	{
		GetDrawingContext().agae().Set(16644, AccessMode.Integer, index);
	}

	public Color GetColor()
	{
		return GetStyleFormatting().aggu().aaah();
	}

	public void SetColor(Color color)
	{
		GetStyleFormatting().aggu().aaai(color);
	}

	public double GetWeight()
	{
		return GetStyleFormatting().aggu().aovs();
	}

	public void SetWeight(double weight)
	{
		GetStyleFormatting().aggu().aovh(weight);
	}

	/// <summary>
	/// True when Shadow exists and either its yiz is -1 or its yja is non-empty; false without
	/// Shadow.
	/// </summary>
	internal bool HasContent2()
	{
		if (Shadow != null)
		{
			if (Shadow.yiz != -1)
			{
				return !string.IsNullOrEmpty(Shadow.yja);
			}
			return true;
		}
		return false;
	}

	public byte[] GetBytes()
	{
		if (HasContent2())
		{
			if (!string.IsNullOrEmpty(Shadow.yja) || Shadow.yiz == -1)
			{
				return null;
			}
			return GetOwner().GetStoreContext().ywr()[Shadow.yiz].tvr();
		}
		// Without shadow content, the bytes come from the entry that property 16644 points at.
		return GetEntryBytes();
	}

	public void SetBytes(byte[] data)
	{
		SetEntryBytes(data);
	}

	internal byte[] GetEntryBytes()
	{
		CellFormat entry = GetEntry();
		if (entry == null)
		{
			return null;
		}
		return entry.tvr();
	}

	internal void SetEntryBytes(byte[] data)
	{
		// Any index other than -1, including the default 0, first resets the property to 0 and
		// passes the old value to RemoveRowOrCol.
		if (GetIndex3() != -1)
		{
			int num = GetIndex3();
			SetIndex2(0);
			GetOwner().RemoveRowOrCol(num);
		}
		// bqtn's result is stored plus one to keep the index one-based, so 4 becomes 5 and is read
		// back as element 4. With null data the index stays 0, and GetEntry returns null.
		if (data != null)
		{
			SetIndex2(GetOwner().GetStoreContext().ywr().bqtn(data, null) + 1);
		}
	}

	public string GetText2()
	{
		if (HasContent2())
		{
			// With shadow content, yja is returned as it is, which may be empty when yiz is -1.
			return Shadow.yja;
		}
		return GetStoredText();
	}

	public void SetText2(string text)
	{
		// Storing text replaces the flags with 14. If an entry index exists, bqtn is then called
		// with its zero-based position and -1, and property 16644 is removed.
		StoreText(text);
		if (GetDrawingContext().agae()[16644] != null)
		{
			GetOwner().GetStoreContext().ywr().bqtn(GetIndex3() - 1, -1);
			GetDrawingContext().agae().Remove(16644);
		}
	}

	internal string GetStoredText()
	{
		// Text is read back only when flag bit 2 or bit 8 is set; StoreText sets both.
		if ((GetFlags() & 0xA) != 0)
		{
			return GetDrawingContext().agae().GetString(49413);
		}
		return null;
	}

	internal void StoreText(string text)
	{
		GetDrawingContext().agae().Set(49413, AccessMode.String, text);
		// 14 is 2|4|8, so IsLocked, IsMarked and IsHidden3 become true and IsVisible becomes
		// false, whatever flags were set before.
		SetFlags(14);
	}

	public string GetName2()
	{
		return GetAlternateLabel();
	}

	public void SetName2(string name)
	{
		SetRawLabel(name);
		TextChanged = true;
	}

	internal int GetFlags()
	{
		return GetDrawingContext().agae().GetInt(262, 0);
	}

	internal void SetFlags(int flags)
	{
		GetDrawingContext().agae().Set(262, AccessMode.Integer, flags);
	}

	internal bool IsLocked()
	{
		return (GetFlags() & 2) != 0;
	}

	internal bool IsHidden3()
	{
		return (GetFlags() & 8) != 0;
	}

	internal void SetHidden(bool value)
	{
		if (value)
		{
			SetFlags(GetFlags() | 8);
		}
		else
		{
			// -9 is ~8, so only bit 8 is cleared and the other flags stay.
			SetFlags(GetFlags() & -9);
		}
	}

	internal bool IsMarked()
	{
		return (GetFlags() & 4) != 0;
	}

	internal bool IsVisible()
	{
		return (GetFlags() & 1) != 0;
	}

	internal bool IsEmpty()
	{
		// Also true when property 262 is absent, since it then reads as 0.
		return GetFlags() == 0;
	}

	internal Stream OpenStream()
	{
		Stream stream = null;
		byte[] array = GetEntryBytes();
		if (array != null)
		{
			// For Wmf, the bytes go through adlz, and the original is kept when it returns null.
			// Then any kind for which adls holds is passed through adlr.
			if (GetValueKind() == ImageFormatCode.Wmf)
			{
				byte[] array2 = BiffStreamReader.adlz(array);
				if (array2 != null)
				{
					array = array2;
				}
			}
			if (BiffStreamReader.adls(GetValueKind()))
			{
				array = BiffStreamReader.adlr(array, GetValueKind());
			}
			stream = new MemoryStream(array);
			// An empty result is closed and reported as null rather than returned as an empty
			// stream.
			if (stream == null || stream.Length == 0L)
			{
				if (stream.Length == 0L)
				{
					stream.Close();
				}
				return null;
			}
			return stream;
		}
		// Without entry bytes, a field with flag bit 8 builds its stream from the stored text, via
		// an EmbeddedPart handed to the sheet profile's lpc.
		if (IsHidden3())
		{
			string text = GetStoredText();
			ColorProfile profile = Owner.GetSheet().bcwg().apni().bsmx();
			EmbeddedPart part = new EmbeddedPart();
			part.bdkk = text;
			profile.lpc(part);
			return part.bdku();
		}
		return null;
	}

	internal short GetStateBits()
	{
		return StateBits;
	}

	internal void SetStateBits(short bits)
	{
		StateBits = bits;
	}

	public bool IsEnabled()
	{
		return (StateBits & 1) != 0;
	}

	public void SetEnabled(bool value)
	{
		if (value)
		{
			StateBits |= 1;
		}
		else
		{
			// -2 is ~1; each setter below clears only its own bit in the same way.
			StateBits &= -2;
		}
	}

	public bool HasDisplayValue()
	{
		if (HasContent2())
		{
			return !string.IsNullOrEmpty(Shadow.yja);
		}
		// Bit 2 counts only when there is no shadow content, because the shadow text decides
		// otherwise; after it comes flag bit 8 from property 262.
		if ((StateBits & 2) == 2)
		{
			return true;
		}
		return IsHidden3();
	}

	public void SetDisplayFlag(bool value)
	{
		if (value)
		{
			StateBits |= 2;
		}
		else
		{
			StateBits &= -3;
		}
		// Keeps flag bit 8 in property 262 in step with StateBits bit 2.
		SetHidden(value);
	}

	public bool IsExpanded()
	{
		return (StateBits & 4) != 0;
	}

	public void SetExpanded(bool value)
	{
		if (value)
		{
			StateBits |= 4;
		}
		else
		{
			StateBits &= -5;
		}
	}

	public bool IsLinked()
	{
		return (StateBits & 8) != 0;
	}

	public void SetLinked(bool value)
	{
		if (value)
		{
			StateBits |= 8;
		}
		else
		{
			StateBits &= -9;
		}
	}

	internal bool IsPinned()
	{
		return (StateBits & 0x10) != 0;
	}

	internal void SetPinned(bool value)
	{
		if (value)
		{
			StateBits |= 16;
		}
		else
		{
			StateBits &= -17;
		}
	}

	internal bool IsResizable()
	{
		// Inverted: bit 32 set means not resizable, so the default StateBits of 1 reads as
		// resizable.
		return (StateBits & 0x20) == 0;
	}

	internal void SetResizable(bool value)
	{
		if (!value)
		{
			StateBits |= 32;
		}
		else
		{
			StateBits &= -33;
		}
	}

	internal bool IsCollapsed()
	{
		return (StateBits & 0x80) != 0;
	}

	internal void SetCollapsed(bool value)
	{
		if (value)
		{
			StateBits |= 128;
		}
		else
		{
			StateBits &= -129;
		}
	}

	public ImageFormatCode GetValueKind()
	{
		if (HasContent2())
		{
			// Shadow content reports Linked whatever entry exists.
			return ImageFormatCode.Linked;
		}
		return GetEntryKind();
	}

	internal ImageFormatCode GetEntryKind()
	{
		CellFormat entry = GetEntry();
		if (entry == null)
		{
			// No entry yields the enum's zero value.
			return default(ImageFormatCode);
		}
		return entry.cdbz;
	}

	public double GetRowAsDouble()
	{
		// Converted with UnitConverter3.msx; the Offset variants below use msy on the same row and
		// column values.
		return UnitConverter3.msx(GetRow());
	}

	public double GetColumnAsDouble()
	{
		return UnitConverter3.msx(GetColumn());
	}

	public double GetRowOffset()
	{
		return UnitConverter3.msy(GetRow());
	}

	public double GetColumnOffset()
	{
		return UnitConverter3.msy(GetColumn());
	}

	public PreviewInfo GetStyle()
	{
		return preview;
	}

	public void SetStyle(PreviewInfo value)
	{
		// A null value only clears the field and leaves the entry bytes as they were.
		preview = value;
		if (value != null)
		{
			// Replaces the entry with the preview rendered as PNG. Then akzj(100) and akzm(100)
			// are called when GetWidthPixels() or albv() is under 50.
			SetBytes(value.RenderPreviewPng());
			if (GetWidthPixels() < 50 || albv() < 50)
			{
				akzj(100);
				akzm(100);
			}
		}
	}

	public override bool EqualsShape(object obj)
	{
		if (!(obj is AnnotationField other))
		{
			return false;
		}
		if (GetIndex3() != other.GetIndex3())
		{
			return false;
		}
		if (StateBits != other.StateBits)
		{
			return false;
		}
		// Shadow formats are compared when either side has a Shadow.
		if (Shadow != null || other.Shadow != null)
		{
			if (!GetShadowFormat().Equals(other.GetShadowFormat()))
			{
				return false;
			}
		}
		// Index and StateBits must already match before the base comparison runs.
		return base.EqualsShape(obj);
	}
}
