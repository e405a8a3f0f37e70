/*
 * Serializes a block that holds a list of child blocks: first a fixed constant, then the child
 * count, then each child saved in order. GetAlignment computes the matching size from the header
 * and from the children's own sizes.
 */
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ContainerRecord : KeyedStreamBlock
{
	private readonly List<KeyedStreamBlock> typeList = new List<KeyedStreamBlock>();

	[JsonConstructor]
	private protected ContainerRecord()
	{
	}

	public ContainerRecord(ClassIdentifier length)
		: base(length)
	{
	}

	public override int GetSize()
	{
		return 1449938035;
	}

	public int GetTypeCount()
	{
		int result = 0;
		KeyedStreamBlock[] types = Types;
		if (types != null)
		{
			result = types.Length;
		}
		return result;
	}

	/// <summary>
	/// The getter returns a fresh copy of the list on each call, and assigning null empties the
	/// list.
	/// </summary>
	[JsonProperty]
	public KeyedStreamBlock[] Types
	{
		get
		{
			return typeList.ToArray();
		}
		set
		{
			typeList.Clear();
			if (value != null)
			{
				typeList.AddRange(value);
			}
		}
	}

	public override int GetAlignment()
	{
		int size = 0;
		size += GetKeyName().GetTotalLength();
		// These two 4-byte terms match the two Int32 values that WriteBody writes before the
		// children.
		size += 4;
		size += 4;
		foreach (KeyedStreamBlock item in typeList)
		{
			// Each child's key name length is subtracted from that child's own size, so the
			// child's name is not counted here.
			size += item.GetAlignment() - item.GetKeyName().GetTotalLength();
		}
		return size;
	}

	protected override void WriteBody(StreamContainer data)
	{
		data.Write(ByteOrderConverter.Int32ToBigEndianBytes(1449938035));
		data.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetTypeCount()));
		for (int i = 0; i < GetTypeCount(); i++)
		{
			Types[i].Save(data);
		}
	}
}
