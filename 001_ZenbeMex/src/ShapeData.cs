/*
 * Record holding a shape id and a 32-bit flag field. Both are read and written as two Int32
 * values, id first. Each Is/Set pair tests or changes a single flag bit. The shape type is kept in
 * the record header's instance field, not in the flags. Flip orientation is built from the
 * horizontal and vertical flip bits.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex.Drawing;

/// <summary>
/// Contains data that is present in any shape.
/// </summary>
internal sealed class ShapeData : RecordBase4
{
	internal ShapeData()
		: base(NodeKind4.Shape, 2)
	{
	}

	public override String ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(String.Format("{0}\n", base.ToString()));
		// Flags are shown both as hex and as their ShapeFlags enum names.
		sb.Append(String.Format("ShapeId={0},Flags={1:X}({2})\n", mShapeId, mFlags, (ShapeFlags)mFlags));
		return sb.ToString();
	}

	protected override void ReadFields(BinaryReader stream)
	{
		// The read order must match WriteFields: id, then flags.
		mShapeId = stream.ReadInt32();
		mFlags = stream.ReadInt32();
	}

	protected override void WriteFields(RecordWriter stream)
	{
		stream.WriteInt32(mShapeId);
		stream.WriteInt32(mFlags);
	}

	internal int GetShapeIndex()
	{
		return mShapeId;
	}

	internal void SetShapeIndex(int shapeId)
	{
		mShapeId = shapeId;
	}

	internal bool IsVisible()
	{
		// Bit 0x0001; the following pairs use 0x0002 up to 0x0800, one bit each.
		return (mFlags & 0x0001) != 0;
	}

	internal void SetVisible(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0001, value);
	}

	internal bool IsLocked()
	{
		return (mFlags & 0x0002) != 0;
	}

	internal void SetLocked(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0002, value);
	}

	internal bool IsSelected()
	{
		return (mFlags & 0x0004) != 0;
	}

	internal void SetSelected(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0004, value);
	}

	internal bool IsEmbedded()
	{
		return (mFlags & 0x0008) != 0;
	}

	internal void SetEmbedded(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0008, value);
	}

	internal bool IsAnchored()
	{
		return (mFlags & 0x0010) != 0;
	}

	internal void SetAnchored(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0010, value);
	}

	internal bool IsInline()
	{
		return (mFlags & 0x0020) != 0;
	}

	internal void SetInline(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0020, value);
	}

	internal bool IsFlippedHorizontally()
	{
		return (mFlags & 0x0040) != 0;
	}

	internal void SetFlippedHorizontally(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0040, value);
	}

	internal bool IsFlippedVertically()
	{
		return (mFlags & 0x0080) != 0;
	}

	internal void SetFlippedVertically(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0080, value);
	}

	internal bool IsBehindText()
	{
		return (mFlags & 0x0100) != 0;
	}

	internal void SetBehindText(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0100, value);
	}

	internal bool IsRelative()
	{
		// Relative uses 0x0400 and on-top uses 0x0200, so the bit values do not follow the order
		// of the methods.
		return (mFlags & 0x0400) != 0;
	}

	internal void SetRelative(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0400, value);
	}

	internal bool IsOnTop()
	{
		return (mFlags & 0x0200) != 0;
	}

	internal void SetOnTop(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0200, value);
	}

	internal bool IsGroup()
	{
		return (mFlags & 0x0800) != 0;
	}

	internal void SetGroup(bool value)
	{
		mFlags = BitUtils.SetOrClearBits(mFlags, 0x0800, value);
	}

	/// <summary>
	/// Returns the OfficeArt shape type.
	/// </summary>
	internal ShapeType GetShapeType()
	{
		return (ShapeType)GetHeader().GetInstance();
	}

	internal void SetShapeType(ShapeType shapeType)
	{
		// Stored in the header instance field, so changing the shape type leaves mFlags untouched.
		GetHeader().SetInstance((int)shapeType);
	}

	/// <summary>
	/// Returns whether the shape is flipped horizontally, vertically, or both.
	/// </summary>
	internal FlipOrientation GetFlipOrientation()
	{
		// Both bits are checked first. For example, flags 0x00C0 give Both, 0x0040 alone gives
		// Horizontal, and 0x0080 alone gives Vertical.
		if (IsFlippedHorizontally() && IsFlippedVertically())
			return FlipOrientation.Both;
		else if (IsFlippedHorizontally())
			return FlipOrientation.Horizontal;
		else if (IsFlippedVertically())
			return FlipOrientation.Vertical;
		else
			return FlipOrientation.None;
	}

	internal void SetFlipOrientation(FlipOrientation value)
	{
		// Each case sets both bits, so any earlier flip state is fully replaced.
		switch (value)
		{
			case FlipOrientation.None:
				SetFlippedHorizontally(false);
				SetFlippedVertically(false);
				break;
			case FlipOrientation.Horizontal:
				SetFlippedHorizontally(true);
				SetFlippedVertically(false);
				break;
			case FlipOrientation.Vertical:
				SetFlippedHorizontally(false);
				SetFlippedVertically(true);
				break;
			case FlipOrientation.Both:
				SetFlippedHorizontally(true);
				SetFlippedVertically(true);
				break;
			default:
				// Values outside the four defined orientations throw.
				throw new InvalidOperationException(@"Invalid FlipOrientation");
		}
	}

	/// <summary>
	/// Both fields start at zero until ReadFields or the setters assign them.
	/// </summary>
	private int mShapeId;
	private int mFlags;
}
