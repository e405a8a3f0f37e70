/*
 * Wraps a byte sequence built from one buffer or from an array of ContextRef2 segments merged into
 * one by JoinSegments. Each segment starts with a prefix byte; the merged buffer keeps the last
 * segment's prefix followed by every segment's body. Segment-built instances keep the array in
 * mStatement, and for attribute kind 1 slot lookups encode those segments through
 * TaggedStreamEncoder instead of wrapping cclr in a BinaryPayload2; other kinds go to the base
 * class.
 */
using System;

internal sealed class SegmentedBuffer : ByteSequence2
{
	private readonly ContextRef2[] mStatement;
	public SegmentedBuffer(byte value, int maxOffset) : base(value, maxOffset)
	{
		mStatement = null;
	}
	public SegmentedBuffer(byte[] xml) : this(xml, 0)
	{
	}
	public SegmentedBuffer(byte[] xml, int maxOffset) : base(xml, maxOffset)
	{
		mStatement = null;
	}
	[Obsolete(("Use version without segmentLimit (which is ignored anyway)"))]
	public SegmentedBuffer(byte[] xml, int maxOffset, int segmentLimit) : this(xml, maxOffset)
	{
	}

	public SegmentedBuffer(int value) : base(value)
	{
		mStatement = null;
	}
	public SegmentedBuffer(NodeBase2 body) : this(body.bjqz(), 0)
	{
	}
	/// <summary>
	/// The base class gets the merged bytes, while the original segments are kept for kind 1
	/// lookups.
	/// </summary>
	public SegmentedBuffer(ContextRef2[] xml) : base(JoinSegments(xml), false)
	{
		mStatement = xml;
	}
	[Obsolete(("Use version without segmentLimit (which is ignored anyway)"))]
	public SegmentedBuffer(ContextRef2[] xml, int segmentLimit) : this(xml)
	{
	}

	internal SegmentedBuffer(byte[] xml, bool flag) : base(xml, flag)
	{
		mStatement = null;
	}

	internal static byte[] JoinSegments(ContextRef2[] bodyArray)
	{
		int numSegments = bodyArray.Length;
		switch (numSegments)
		{
			case 0:
				// No segments gives the shared cclp array, and a single segment returns its own
				// cclr array as is.
				return ContextRef2.cclp;
			case 1:
				return bodyArray[0].cclr;
			default:
				// Example: segments [0,a,b], [0,c] and [7,d,e] give length 2 + 1 + 3 = 6 and a
				// result of [7,a,b,c,d,e].
				int last = numSegments - 1;
				int length = 0;
				for (int i = 0; i < last; ++i)
				{
					byte[] xml = bodyArray[i].cclr;
					// Every segment but the last must have a zero prefix, or an ArgumentException
					// is thrown.
					if (xml[0] != 0)
					{
						throw new System.ArgumentException(StringTable2.Lookup(-2077907713), StringTable2.Lookup(-2077907199));
					}

					length += xml.Length - 1; // not counting byte 0 prefix
				}

				byte[] lastBuffer = bodyArray[last].cclr;
				byte booleanFalse = lastBuffer[0];
				length += lastBuffer.Length;
				byte[] buf = new byte[length];
				buf[0] = booleanFalse;
				int offset = 1;
				// Bodies are copied from index 1 of each segment, the last included, so only the
				// last prefix survives, at index 0.
				for (int i = 0; i < numSegments; ++i)
				{
					byte[] xml = bodyArray[i].cclr;
					int xmlLen = xml.Length - 1; // not counting byte 0 prefix
					System.Array.Copy(xml, 1, buf, offset, xmlLen);
					offset += xmlLen;
				}

				return buf;
		}
	}

	internal override IFrameSink ResolveSlot(int attrKind)
	{
		if (1 != attrKind)
		{
			return base.ResolveSlot(attrKind);
		}

		if (mStatement == null)
		{
			// Without segments, kind 1 wraps the whole cclr buffer starting at offset 0 with flags
			// 3.
			return new BinaryPayload2(0, 3, cclr);
		}

		int offset = 0;
		int flags = 3;
		int kind = attrKind;
		// Assigning the ContextRef2 array to a NodeBase2 array relies on C# array covariance.
		NodeBase2[] xml = mStatement;
		return new TaggedStreamEncoder(offset, flags, BinaryWriter2.WriteInt(kind, xml));
	}

	internal override IFrameSink ResolveSlotRange(int attr, int offset, int flags)
	{
		if (1 != attr)
		{
			return base.ResolveSlotRange(attr, offset, flags);
		}

		if (mStatement == null)
		{
			// Same as ResolveSlot, except the caller's offset and flags are used instead of 0 and
			// 3.
			return new BinaryPayload2(offset, flags, cclr);
		}

		int off = offset;
		int fl = flags;
		int kind = attr;
		NodeBase2[] xml = mStatement;
		return new TaggedStreamEncoder(off, fl, BinaryWriter2.WriteInt(kind, xml));
	}
}
