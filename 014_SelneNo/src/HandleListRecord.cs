/*
 * Parses a box holding two 32-bit handles followed by a list of further handles, which it can
 * format as text or search.
 */
using System.Collections.Generic;

internal sealed class HandleListRecord : Box2
{
	public uint firstHandle;

	public uint secondHandle;

	public uint[] handles;

	public HandleListRecord(BitReader4 reader, ulong size)
		: base(BlockKind.ftyp, size)
	{
		firstHandle = (uint)reader.ReadBits(32);
		secondHandle = (uint)reader.ReadBits(32);
		List<uint> list = new List<uint>();
		// Reads size/4 − 4 more values. Size 24 gives six words, and the loop reads the last two;
		// any size under 20 reads none.
		for (ulong num = 4uL; num < size / 4u; num++)
		{
			list.Add((uint)reader.ReadBits(32));
		}
		handles = list.ToArray();
	}

	public string FormatHandles()
	{
		string text = string.Empty;
		foreach (uint handle in handles)
		{
			text = text + Box2.FourCcToString(handle) + StringTable.GetString(1522931482);
		}
		return string.Format(StringTable.GetString(1523032459), new object[4]
		{
			type,
			Box2.FourCcToString(firstHandle),
			Box2.FourCcToString(secondHandle),
			text
		});
	}

	public bool ContainsHandle(uint handle)
	{
		if (firstHandle == handle)
		{
			return true;
		}
		if (secondHandle == handle)
		{
			return true;
		}
		for (int i = 0; i < handles.Length; i++)
		{
			if (handles[i] == handle)
			{
				return true;
			}
		}
		return false;
	}
}
