/*
 * A record made of a 32-bit payload size, a label string and an inner block. ReadPayload writes
 * all three to the stream in that order. The inner block is rejected when null in both the
 * constructor and the setter. GetMinPayloadSize adds the record's own size, the inner block size
 * and the encoded size of the label.
 */
using System;
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class SizedDataRecord : WmfObjectBase
{
	[Serialized]
	private int payloadSize;

	[Serialized]
	private PrefixedValue innerBlock;

	[Serialized]
	private string label;

	[DefaultConstructor]
	private protected SizedDataRecord()
	{
	}

	public SizedDataRecord(PrefixedValue header, PrefixedValue block, int size) : base(header)
	{
		if (block == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522729364));
		}
		innerBlock = block;
		payloadSize = size;
	}

	public PrefixedValue GetInnerBlock()
	{
		return innerBlock;
	}

	public void SetInnerBlock(PrefixedValue block)
	{
		if (block == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522729369));
		}
		innerBlock = block;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetPayloadSize()
	{
		return payloadSize;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetMinPayloadSize()
	{
		return GetSize() + innerBlock.GetSize() + PsdStrings.GetUnicodeStringSize(GetLabel());
	}

	protected override void ReadPayload(StreamContainer stream)
	{
		// The size goes out first as a big-endian 32-bit integer, followed by the label and then
		// the inner block.
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(payloadSize));
		PsdStrings.WriteUnicodeString(stream, label);
		innerBlock.WriteTo(stream);
	}
}
