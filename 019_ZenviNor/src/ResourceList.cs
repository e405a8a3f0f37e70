/*
 * Keeps a list of ResourceBlock2 entries in an array that sets order and writing, plus a Guid
 * dictionary for lookup. Both are kept in step by Append, Replace and RemoveById. Every block must
 * match one kind, taken from the first block or set once through SetKind. WriteBody writes a
 * header, then each block's record, then padding.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using System;
using System.Collections.Generic;

[StringValueAttribute]
internal abstract class ResourceList : ChunkDescriptor
{
	private readonly Dictionary<Guid, ResourceBlock2> itemsById;

	private OutputMode kind;

	private ResourceBlock2[] items;

	public bool IsEmpty()
	{
		return items.Length == 0;
	}

	internal ResourceList(ResourceBlock2[] blocks)
	{
		if (blocks == null)
		{
			blocks = new ResourceBlock2[0];
		}
		Dictionary<Guid, ResourceBlock2> dictionary = new Dictionary<Guid, ResourceBlock2>();
		itemsById = dictionary;
		items = blocks;
		// An empty list starts with the default kind; until SetKind changes it, Append and Replace
		// accept only blocks of that default kind.
		kind = (blocks.Length > 0) ? blocks[0].GetKind() : default(OutputMode);
		ResourceBlock2[] array = blocks;
		// The constructor does not check kinds, and when ids repeat the dictionary keeps the last
		// block while the array keeps them all.
		foreach (ResourceBlock2 block in array)
		{
			dictionary[block.GetUniqueId()] = block;
		}
	}

	public override int GetId()
	{
		return 943868237;
	}

	public override int GetCrc()
	{
		// Each block counts its size plus 8 bytes, e.g. sizes 100 and 20 give 136, truncated to
		// int.
		long total = 0L;
		ResourceBlock2[] array = items;
		foreach (ResourceBlock2 block in array)
		{
			long blockSize = block.GetSize() + 8L;
			total += blockSize;
		}
		return (int)total;
	}

	public int GetItemCount()
	{
		return GetItems().Length;
	}

	public override int GetFlags()
	{
		return 4;
	}

	internal OutputMode GetKind()
	{
		return kind;
	}

	internal void SetKind(OutputMode value)
	{
		// Only a default kind can be replaced; setting the same kind again does nothing, and any
		// other kind throws FormatException.
		if (kind == default(OutputMode))
		{
			kind = value;
		}
		else if (kind != value)
		{
			throw new FormatException(ResourceStrings2.GetString(-923788368));
		}
	}

	internal ResourceBlock2[] GetItems()
	{
		return items;
	}

	/// <summary>
	/// Returns null when no block has the id.
	/// </summary>
	public ResourceBlock2 this[Guid id] => itemsById.TryGetValue(id, out var value) ? value : null;

	internal ResourceBlock2 this[int index] => items[index];

	public override void WriteBody(StreamContainer stream, int version)
	{
		// The id written comes from GetWriteId, which subclasses can vary by version; versions
		// above 1 also pass true to the header.
		WriteHeader(stream, GetWriteId(version), version > 1);
		ResourceBlock2[] array = items;
		foreach (ResourceBlock2 block in array)
		{
			block.WriteRecord(stream);
		}
		// Padding is decided from the stream position after all block records.
		StreamPaddingHelper.PadStream(stream, stream.Position);
	}

	internal virtual int GetWriteId(int version)
	{
		return GetId();
	}

	internal void AddOrReplace(ResourceBlock2 block)
	{
		Guid guid = block.GetUniqueId();
		if (itemsById.ContainsKey(guid))
		{
			Replace(block.GetUniqueId(), block);
		}
		else
		{
			Append(block);
		}
	}

	/// <summary>
	/// Throws if the id is unknown. Builds an array that leaves out every entry with that id.
	/// </summary>
	internal void RemoveById(Guid id)
	{
		if (!itemsById.ContainsKey(id))
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923788427));
		}
		itemsById.Remove(id);
		int lastIndex = items.Length - 1;
		// Sized for one removal; Array.Resize then trims further when the array held the id more
		// than once.
		ResourceBlock2[] array = new ResourceBlock2[lastIndex];
		int count = 0;
		for (int i = 0; i <= lastIndex; i++)
		{
			if (items[i].GetUniqueId() != id)
			{
				array[count++] = items[i];
			}
		}
		Array.Resize(ref array, count);
		items = array;
	}

	internal void Append(ResourceBlock2 block)
	{
		ValidateItem(block);
		if (itemsById.ContainsKey(block.GetUniqueId()))
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923788540));
		}
		itemsById.Add(block.GetUniqueId(), block);
		int length = items.Length;
		ResourceBlock2[] array = new ResourceBlock2[length + 1];
		array[length] = block;
		for (int i = 0; i < length; i++)
		{
			array[i] = items[i];
		}
		items = array;
	}

	internal void Replace(Guid id, ResourceBlock2 block)
	{
		ValidateItem(block);
		if (!itemsById.ContainsKey(id))
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923788540));
		}
		itemsById[block.GetUniqueId()] = block;
		int length = items.Length;
		for (int i = 0; i < length; i++)
		{
			// Every array slot with the old id gets the new block.
			if (items[i].GetUniqueId() == id)
			{
				items[i] = block;
			}
		}
	}

	internal void ValidateItems(ResourceBlock2[] blocks)
	{
		if (blocks == null)
		{
			return;
		}
		ResourceBlock2[] array = blocks;
		foreach (ResourceBlock2 block in array)
		{
			ValidateItem(block);
		}
	}

	private void ValidateItem(ResourceBlock2 block)
	{
		if (kind != block.GetKind())
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923788074));
		}
	}
}
