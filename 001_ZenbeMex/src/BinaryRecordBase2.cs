/*
 * Writes the tag headers and end markers of records whose bytes go to GetOutput. Each header is
 * one tag byte plus the byte 128, the BER indefinite-length form, so the content carries no length
 * and must be closed by the zero pairs of WriteEmptyTerminator.
 */
using System.Diagnostics;
using System.IO;

internal abstract class BinaryRecordBase2 : StreamRecordWriter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mIsTagged;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mIsConstructed;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int mTagClass;
	protected BinaryRecordBase2(Stream stream)
	 : base(stream)
	{
	}
	protected BinaryRecordBase2(Stream stream, int tagClass, bool isConstructed)
	 : base(stream)
	{
		mIsTagged = true;
		mIsConstructed = isConstructed;
		mTagClass = tagClass;
	}
	protected override void WriteTerminator()
	{
		WriteEmptyTerminator();
	}
	public override void WriteTerminator(NodeBase2 node)
	{
		node.WriteTo(GetOutput());
	}
	public override void WriteTerminator(AsnObject value)
	{
		value.WriteTo(GetOutput());
	}
	public override Stream GetStream()
	{
		return GetOutput();
	}
	private void WriteTagBytes(int tag)
	{
		GetOutput().WriteByte((byte)tag);
		GetOutput().WriteByte(128);
	}
	protected void WriteTag(int tag)
	{
		if (mIsTagged)
		{
			// Example: tag class 0 gives 128. A constructed record then writes 160,128 before the
			// inner header. A primitive one writes only this byte, adding 32 when the inner tag
			// has that bit.
			int tagByte = mTagClass | 128;
			if (mIsConstructed)
			{
				WriteTagBytes(tagByte | 32);
				WriteTagBytes(tag);
			}
			else
			{
				if ((tag & 32) != 0)
				{
					WriteTagBytes(tagByte | 32);
				}
				else
				{
					WriteTagBytes(tagByte);
				}
			}
		}
		else
		{
			WriteTagBytes(tag);
		}
	}
	protected void CopyFrom(Stream source)
	{
		Guard.CopyStream(source, GetOutput());
	}
	protected void WriteEmptyTerminator()
	{
		GetOutput().WriteByte(0);
		GetOutput().WriteByte(0);
		// A tagged constructed record opened two headers in WriteTag, so it needs a second pair of
		// zeros.
		if (mIsTagged && mIsConstructed)
		{
			GetOutput().WriteByte(0);
			GetOutput().WriteByte(0);
		}
	}
}
