/*
 * Represents an entry that points to a TIFF image file directory, whose owning IfdDirectory
 * supplies the tags it covers. When the entry's position is laid out, AdjustOffsets writes the new
 * offset into the pointing tag and shifts every owned tag that stores its data externally by the
 * same distance. A flag forces NeedsUpdate to report true regardless of the base class.
 */
using System.Diagnostics;

internal sealed class ParsedRecord : DeferredEntry, IRecordVisitor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IfdDirectory parent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool flagged;

	public ParsedRecord(uint dataOffset, uint inLineOffset, TreeNode4 tag, TiffTag2 type, IfdDirectory parent)
		: base(dataOffset, inLineOffset, tag, type)
	{
		this.parent = parent;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override OverlapKind RecordType()
	{
		return OverlapKind.Ifd;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IfdDirectory Owner()
	{
		ParsedRecord current = this;
		return current.parent;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ushort ItemCount()
	{
		// The count is taken from the owner's current tag list each time, not stored.
		return (ushort)Owner().GetTags().Count;
	}

	/// <summary>
	/// A set flag forces true; otherwise the base class decides.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override bool NeedsUpdate()
	{
		if (IsFlagged())
		{
			return true;
		}

		return base.NeedsUpdate();
	}

	public bool IsFlagged()
	{
		ParsedRecord current = this;
		return current.flagged;
	}

	public void SetFlagged(bool value)
	{
		flagged = value;
	}

	/// <summary>
	/// Nothing changes without a payload. With GetId() 100 and Offset() 160 the delta is 60, so an
	/// owned tag whose external data sat at 120 is rewritten, through OffsetMath2.AddToOffset, to
	/// point at 180.
	/// </summary>
	public override void AdjustOffsets(BinaryCodec error)
	{
		if (HasPayload())
		{
			TiffTagUtils.SetIntegerValue(GetTiffTag(), (ByteConverter)error, Offset());
			int num = (int)(Offset() - GetId());
			foreach (TiffTag2 item in Owner().GetTags())
			{
				if (item.HasExternalData())
				{
					uint num2 = TiffTagUtils.GetIntegerValue(item, (ByteConverter)error);
					num2 = OffsetMath2.AddToOffset(num2, num);
					TiffTagUtils.SetIntegerValue(item, (ByteConverter)error, num2);
				}
			}
		}
	}

	/// <summary>
	/// Produces text like "[3] ifd 7 {160} +40": node index, tag id, offset in literal braces, then
	/// payload length.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[{0}] ifd {1} {{{2}}} +{3}", new object[4]
		{
			GetNode().GetIndex(),
			GetTiffTag().GetTagId(),
			Offset(),
			GetPayloadLength()
		});
	}
}
