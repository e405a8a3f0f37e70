/*
 * A record made of an integer tag, an owner name and an optional label. The owner cannot be null,
 * either at construction or through SetOwner. GetRecordCount adds GetSize, the owner's size and
 * the measured label. saveData writes the big-endian tag, then the length-prefixed Unicode label,
 * then the owner.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class ObjectEntry2 : ContainerSegment
{
	private readonly int tagNumber;

	private CadName directoryTree;

	private string data;

	public ObjectEntry2(CadName dt, CadName owner, int tag)
		: base(dt)
	{
		if (owner == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923783928));
		}
		directoryTree = owner;
		tagNumber = tag;
	}

	public CadName GetOwner()
	{
		return directoryTree;
	}

	public void SetOwner(CadName value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923783907));
		}
		directoryTree = value;
	}

	public override int GetPayloadSize()
	{
		return tagNumber;
	}

	public string GetLabel()
	{
		return data;
	}

	public void SetLabel(string value)
	{
		data = value;
	}

	public override int GetRecordCount()
	{
		int num = GetSize();
		num += directoryTree.GetSize();
		// The label's size comes from the same helper family that writes it length-prefixed, so
		// the count matches what saveData emits for it.
		return num + PsdStreamHelper.MeasureUnicodeString(data);
	}

	protected override void saveData(StreamContainer writer)
	{
		writer.Write(BigEndianConverter.Int32ToBigEndianBytes(tagNumber));
		PsdStreamHelper.WriteLengthPrefixedUnicode(writer, data);
		directoryTree.WriteTo(writer);
	}
}
