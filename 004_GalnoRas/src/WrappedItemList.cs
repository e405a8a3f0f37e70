/*
 * Reads a run of session-key packets and then a single owner packet, and wraps each session packet
 * together with that owner.
 */
using System.Collections;

internal sealed class WrappedItemList : ElementBase2
{
	private readonly IList items = EnvironmentHelpers.NewList();

	private OwnerNode owner;

	public WrappedItemList(ByteReader reader)
	{
		// The loop stops at the first tag that is neither session type.
		while (reader.NextPacketTag() == PacketTag.PublicKeyEncryptedSession || reader.NextPacketTag() == PacketTag.SymmetricKeyEncryptedSession)
		{
			items.Add(reader.ReadPacket());
		}
		owner = (OwnerNode)reader.ReadPacket();
		for (int i = 0; i != items.Count; i++)
		{
			if (items[i] is PackedRecord2)
			{
				items[i] = new ParagraphWrapper((PackedRecord2)items[i], owner);
			}
			else
			{
				// Anything other than a PackedRecord2 is cast to PublicKeyPacket2, so any other
				// packet type throws InvalidCastException.
				items[i] = new PortionWrapper((PublicKeyPacket2)items[i], owner);
			}
		}
	}

	public IntegrityStream this[int index] => (IntegrityStream)items[index];

	public object ItemAt(int index)
	{
		return this[index];
	}

	public int ItemCount()
	{
		return items.Count;
	}

	public int TotalCount()
	{
		return items.Count;
	}

	public bool IsEmpty()
	{
		return items.Count == 0;
	}

	public IEnumerable AsEnumerable()
	{
		return new EnumerableWrapper(items);
	}
}
