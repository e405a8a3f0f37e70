/*
 * Reads a palette block at a fixed stream offset. It seeks to the offset and reads a 16-bit entry
 * count, which must equal the count given to the constructor. It then reads componentCount 16-bit
 * component types for every entry, rejecting a zero type, before building any entry. Each
 * PaletteEntry is then built from its type list with the same reader, continuing where the types
 * ended. The order matters because every entry's types precede all entry data in the stream.
 */
using System.Collections.Generic;

internal sealed class PaletteRecord : BinaryRecord
{
	private int entryCount;

	private int componentCount;

	private List<PaletteEntry> entries = new List<PaletteEntry>();

	internal PaletteRecord(long offset, int entryCount, int componentCount)
		: base(offset)
	{
		this.entryCount = entryCount;
		this.componentCount = componentCount;
	}

	public int GetEntryCount()
	{
		return entryCount;
	}

	public PaletteEntry GetEntry(int index)
	{
		return entries[index];
	}

	internal override void Read(BinaryStreamReader reader)
	{
		reader.Seek(Offset);
		int count = reader.ReadUInt16();
		if (count != entryCount)
		{
			throw new ArgumentError(string.Format(StringDecoder.DecodeString(312505439), count, entryCount));
		}
		List<List<ushort>> components = new List<List<ushort>>();
		for (int entryIndex = 0; entryIndex < count; entryIndex++)
		{
			List<ushort> entryComponents = new List<ushort>();
			for (int componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				ushort componentType = reader.ReadUInt16();
				entryComponents.Add(componentType);
				if (componentType == 0)
				{
					throw new ComponentTypeException(string.Format(StringDecoder.DecodeString(312506312), Offset));
				}
			}
			components.Add(entryComponents);
		}
		for (int entryIndex = 0; entryIndex < count; entryIndex++)
		{
			// Entries read their data in index order, because each one consumes bytes from the
			// shared reader position.
			entries.Add(new PaletteEntry(Offset, componentCount, components[entryIndex], reader));
		}
	}
}
