/*
 * Keeps a growable list of 32-bit words, filled from a stream four bytes at a time or through
 * AddWord, and written back out as a new MemoryStream.
 */
using System.IO;
using System.Text;

// ----------------------------------------------------------------------
// Description:
//     specialized version of List<uint> that can return itself as a MemoryStream
// ----------------------------------------------------------------------
internal class WriterBase2
{
	internal WriterBase2()
	{
	}

	internal WriterBase2(Stream in_stm)
	{
		in_stm.Position = 0;
		// Reads from the start of the stream and ignores trailing bytes short of a full word, e.g.
		// a 10-byte stream yields 2 words.
		ReadWords(in_stm, (int)in_stm.Length / 4);
	}

	internal void ReadWords(Stream in_stm, int in_count)
	{
		BinaryReader reader = new BinaryReader(in_stm, Encoding.Unicode);
		int neededCapacity = words.dcpr() + in_count;
		if (words.dcpq() < neededCapacity)
			words.dcpk(neededCapacity);
		for (int i = 0; i < in_count; i++)
			words.dcpl(reader.ReadUInt32());
	}

	internal MemoryStream ToStream()
	{
		MemoryStream o = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(o, Encoding.Unicode);
		for (uint i = 0; i < (uint)words.dcpr(); i++)
			writer.Write(this[i]);
		// The stream is returned with its position after the last written word, so readers must
		// seek to 0 first.
		return o;
	}

	// ----------------------------------------------------------------------
	// Description:
	//     Gets or sets an element at a given index.
	// ----------------------------------------------------------------------
	internal uint this[uint in_i]
	{
		get
		{
			return (uint)words[(int)in_i];
		}
		set
		{
			words[(int)in_i] = value;
		}
	}

	internal void AddWord(uint in_value)
	{
		words.dcpl(in_value);
	}

	internal int WordCount()
	{
		return words.dcpr();
	}

	private readonly LongList words = new LongList();
}
