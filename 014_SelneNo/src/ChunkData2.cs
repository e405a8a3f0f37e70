/*
 * Holds a width, a height and thirteen lists of int, float and bool values, and moves them to and
 * from a binary stream. Read takes the width and height, builds the object from them, and then
 * fills each list in a fixed order. Write emits the same fields in the same order, so the two
 * methods must change together. Each list is stored as an Int32 count followed by its elements,
 * and reading requires that count to equal the size the new object's list already has. Indexed
 * Get/Set pairs read and overwrite single entries, and disposal passes every list to ArrayCopier
 * before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed partial class ChunkData2 : DisposableObject
{
	public int GetWidth()
	{
		return width;
	}

	public int GetHeight()
	{
		return height;
	}

	/// <summary>
	/// Stream layout: Int32 width, Int32 height, then thirteen lists from ids to offsets. The chunk
	/// is constructed before any list is read, so its lists must already have the sizes the stream
	/// records, or ReadList throws.
	/// </summary>
	public static ChunkData2 Read(BinaryReader reader)
	{
		int num = reader.ReadInt32();
		int num1 = reader.ReadInt32();
		ChunkData2 chunk = new ChunkData2(num, num1);
		ReadList(chunk.ids, reader);
		ReadList(chunk.codes, reader);
		ReadList(chunk.sizes, reader);
		ReadList(chunk.counts, reader);
		ReadList(chunk.levels, reader);
		ReadList(chunk.flags, reader);
		ReadList(chunk.visibles, reader);
		ReadList(chunk.locks, reader);
		ReadList(chunk.scales, reader);
		ReadList(chunk.kinds, reader);
		ReadList(chunk.positions, reader);
		ReadList(chunk.groups, reader);
		ReadList(chunk.offsets, reader);
		return chunk;
	}

	/// <summary>
	/// Mirrors Read field for field. Reordering one method without the other sends saved data into
	/// the wrong lists or fails the count check on load.
	/// </summary>
	public void Write(BinaryWriter writer)
	{
		writer.Write(width);
		writer.Write(height);
		WriteList(ids, writer);
		WriteList(codes, writer);
		WriteList(sizes, writer);
		WriteList(counts, writer);
		WriteList(levels, writer);
		WriteList(flags, writer);
		WriteList(visibles, writer);
		WriteList(locks, writer);
		WriteList(scales, writer);
		WriteList(kinds, writer);
		WriteList(positions, writer);
		WriteList(groups, writer);
		WriteList(offsets, writer);
	}

	/// <summary>
	/// Each accessor indexes one list directly, with no range check of its own. The fields are
	/// readonly, so setters change list contents but never replace a list.
	/// </summary>
	public float GetScale(int index)
	{
		return this.scales[index];
	}

	public void SetScale(int index, float value)
	{
		this.scales[index] = value;
	}

	public float GetOffset(int index)
	{
		return this.offsets[index];
	}

	public void SetOffset(int index, float value)
	{
		this.offsets[index] = value;
	}

	public int GetCode(int index)
	{
		return this.codes[index];
	}

	public void SetCode(int index, int value)
	{
		this.codes[index] = value;
	}

	public int GetGroup(int index)
	{
		return this.groups[index];
	}

	public void SetGroup(int index, int value)
	{
		this.groups[index] = value;
	}

	public int GetSize(int index)
	{
		return this.sizes[index];
	}

	public void SetSize(int index, int value)
	{
		this.sizes[index] = value;
	}

	public int GetPosition(int index)
	{
		return this.positions[index];
	}

	public void SetPosition(int index, int value)
	{
		this.positions[index] = value;
	}

	public int GetId(int index)
	{
		return this.ids[index];
	}

	public void SetId(int index, int value)
	{
		this.ids[index] = value;
	}

	public int GetKind(int index)
	{
		return this.kinds[index];
	}

	public void SetKind(int index, int value)
	{
		this.kinds[index] = value;
	}

	public bool GetFlag(int index)
	{
		return this.flags[index];
	}

	public void SetFlag(int index, bool value)
	{
		this.flags[index] = value;
	}

	public int GetCount(int index)
	{
		return this.counts[index];
	}

	public void SetCount(int index, int value)
	{
		this.counts[index] = value;
	}

	public int GetLevel(int index)
	{
		return this.levels[index];
	}

	public void SetLevel(int index, int value)
	{
		this.levels[index] = value;
	}

	public bool GetLock(int index)
	{
		return this.locks[index];
	}

	public void SetLock(int index, bool value)
	{
		this.locks[index] = value;
	}

	public bool GetVisible(int index)
	{
		return this.visibles[index];
	}

	public void SetVisible(int index, bool value)
	{
		this.visibles[index] = value;
	}

	/// <summary>
	/// Every list field is passed here, and the base cleanup runs only after all of them.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		ArrayCopier.DisposeIfPossible<int>(ids);
		ArrayCopier.DisposeIfPossible<int>(codes);
		ArrayCopier.DisposeIfPossible<int>(sizes);
		ArrayCopier.DisposeIfPossible<int>(counts);
		ArrayCopier.DisposeIfPossible<int>(levels);
		ArrayCopier.DisposeIfPossible<bool>(flags);
		ArrayCopier.DisposeIfPossible<bool>(visibles);
		ArrayCopier.DisposeIfPossible<bool>(locks);
		ArrayCopier.DisposeIfPossible<float>(scales);
		ArrayCopier.DisposeIfPossible<int>(kinds);
		ArrayCopier.DisposeIfPossible<int>(positions);
		ArrayCopier.DisposeIfPossible<int>(groups);
		ArrayCopier.DisposeIfPossible<float>(offsets);
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// The count is checked before any element is read, so a mismatch throws with the list's size
	/// and the stored count and leaves the list unchanged. For a three-element list, the stream
	/// must hold 3 followed by three Int32 values.
	/// </summary>
	private static void ReadList(IList<int> list, BinaryReader reader)
	{
		int num = reader.ReadInt32();
		if (num != list.Count)
		{
			throw new Exception(string.Format(StringTable.GetString(1522792116), list.Count, num));
		}
		for (int i = 0; i < num; i++)
		{
			list[i] = reader.ReadInt32();
		}
	}

	private static void ReadList(IList<float> list, BinaryReader reader)
	{
		int num = reader.ReadInt32();
		if (num != list.Count)
		{
			throw new Exception(string.Format(StringTable.GetString(1522792116), list.Count, num));
		}
		for (int i = 0; i < num; i++)
		{
			list[i] = reader.ReadSingle();
		}
	}

	/// <summary>
	/// Each bool is read as one byte, matching the single byte BinaryWriter writes per bool.
	/// </summary>
	private static void ReadList(IList<bool> list, BinaryReader reader)
	{
		int num = reader.ReadInt32();
		if (num != list.Count)
		{
			throw new Exception(string.Format(StringTable.GetString(1522792116), list.Count, num));
		}
		for (int i = 0; i < num; i++)
		{
			list[i] = reader.ReadBoolean();
		}
	}

	/// <summary>
	/// Writes the count and then each element, so three ints take 4 + 3 × 4 = 16 bytes. The bool
	/// overload below gives 4 + 3 = 7 bytes for three entries.
	/// </summary>
	private static void WriteList(IList<int> list, BinaryWriter writer)
	{
		writer.Write(list.Count);
		foreach (int num in list)
		{
			writer.Write(num);
		}
	}

	private static void WriteList(IList<float> list, BinaryWriter writer)
	{
		writer.Write(list.Count);
		foreach (float single in list)
		{
			writer.Write(single);
		}
	}

	private static void WriteList(IList<bool> list, BinaryWriter writer)
	{
		writer.Write(list.Count);
		foreach (bool flag in list)
		{
			writer.Write(flag);
		}
	}

	/// <summary>
	/// Fixed at construction and returned by GetWidth and GetHeight. Read passes both to the
	/// constructor before any list is filled.
	/// </summary>
	private readonly int width;

	private readonly int height;

	private readonly IList<int> ids;

	private readonly IList<int> codes;

	private readonly IList<int> sizes;

	private readonly IList<int> counts;

	private readonly IList<int> levels;

	private readonly IList<bool> flags;

	private readonly IList<bool> visibles;

	private readonly IList<bool> locks;

	private readonly IList<float> scales;

	private readonly IList<int> kinds;

	private readonly IList<int> positions;

	private readonly IList<int> groups;

	private readonly IList<float> offsets;
}
