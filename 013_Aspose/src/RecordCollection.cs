/*
 * Reads a table that begins with a list of 16-bit offsets and then reads one ChainAction per
 * offset. The actions are kept in file order and exposed by index or as an array copy.
 */
using System.Collections.Generic;

internal sealed class RecordCollection : BinaryTableEntry
{
	private System.Collections.Generic.List<ChainAction> actions = new System.Collections.Generic.List<ChainAction>();

	internal RecordCollection(long offset, long length) : base(offset, length)
	{
	}

	public int GetTableLength()
	{
		return actions.Count;
	}

	public ChainAction this[int index]
	{
		get
		{
			return actions[index];
		}
	}

	public ChainAction[] ToArray()
	{
		return actions.ToArray();
	}

	internal override void ReadFrom(TableReader reader)
	{
		// Seeks to the position held in tableLength, reads the offset list, then builds each
		// ChainAction from tableLength and its own offset. An empty list leaves the collection
		// empty.
		reader.Seek((long)tableLength);
		System.Collections.Generic.List<ushort> offsets = BinaryTableEntry.ReadUInt16List(reader);
		for (int i = 0; i < offsets.Count; i++)
		{
			actions.Add(BinaryTableEntry.ReadTable<ChainAction>(new ChainAction(tableLength, offsets[i]), reader));
		}
	}
}
