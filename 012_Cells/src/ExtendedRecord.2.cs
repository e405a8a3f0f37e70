/*
 * Keeps a named record whose content exists as raw bytes, as a parsed DataBlock2, or both.
 * GetBlock parses the bytes, and GetData2 produces bytes from the block; each caches its result in
 * its field. ReadLength and ReadFlags prefer the block and otherwise read the bytes. Rebase,
 * CopyFrom and IsSameAs all work through these two forms.
 */
using System;

internal sealed partial class ExtendedRecord : RelocatableSection
{
	internal byte[] data;

	internal DataBlock2 block;

	internal ExtendedRecord(string name)
	{
		bjzw = name;
	}

	internal ExtendedRecord(string name, byte[] header, object content)
	{
		bjzw = name;
		if (content is byte[])
		{
			data = (byte[])content;
		}
		else
		{
			block = (DataBlock2)content;
		}
		buja = header;
	}

	internal DataBlock2 GetBlock()
	{
		// Parses data from position bjzw.Length, so data must be set whenever block is null. The
		// parsed block is kept and reused on later calls.
		if (block == null)
		{
			block = new DataBlock2();
			block.wrf(data, bjzw.Length);
		}
		return block;
	}

	internal int ReadLength()
	{
		if (block != null)
		{
			return block.wrd;
		}
		// Without a block, the length is the 16-bit value at byte offset 4 of data. ReadFlags
		// likewise reads byte 6.
		return BitConverter.ToInt16(data, 4);
	}

	internal byte ReadFlags()
	{
		if (block != null)
		{
			return block.wrc;
		}
		return data[6];
	}

	internal byte[] GetData2()
	{
		// Returns null only when neither form exists. Otherwise data is built from the block once
		// and then returned as cached.
		if (data == null && block == null)
		{
			return null;
		}
		if (data == null)
		{
			data = block.wrf(bjzw.Length);
		}
		return data;
	}

	internal override bool IsCompound()
	{
		return false;
	}

	internal override bool IsBase()
	{
		// Counts as base when a header is present, or, without one, when GetRanges returns a
		// non-empty collection.
		if (buja == null)
		{
			if (GetRanges() != null)
			{
				return GetRanges().Count > 0;
			}
			return false;
		}
		return true;
	}

	internal override bool IsReadOnly()
	{
		return true;
	}

	internal override void Rebase(Worksheet2 sourceSheet, RelocatableSection source, int offset, Worksheet2 targetSheet, CopyContext copyContext)
	{
		base.Rebase(sourceSheet, source, offset, targetSheet, copyContext);
		block = new DataBlock2();
		block.wrf(((ExtendedRecord)(object)source).GetBlock(), sourceSheet, targetSheet, copyContext);
	}

	internal override CellStyleRef Clone()
	{
		ExtendedRecord copy = new ExtendedRecord();
		copy.CopyFrom(this);
		return (CellStyleRef)(object)copy;
	}

	internal override void CopyFrom(CellStyleRef source)
	{
		base.CopyFrom(source);
		if ((object)source is ExtendedRecord)
		{
			ExtendedRecord other = (ExtendedRecord)(object)source;
			if (other.data != null)
			{
				// Copies the bytes into a new array, so the copy does not share the source's
				// buffer.
				data = new byte[other.data.Length];
				System.Array.Copy((System.Array)other.data, 0, (System.Array)data, 0, data.Length);
			}
			if (other.block != null)
			{
				block = other.block.wrf();
			}
		}
	}

	internal override bool IsSameAs(RelocatableSection other)
	{
		if (!other.IsReadOnly())
		{
			return false;
		}
		if (!base.IsSameAs(other))
		{
			return false;
		}
		// Compares the parsed blocks, so a record held only as bytes is parsed first. The cast
		// requires other to be an ExtendedRecord.
		return GetBlock().wrf(((ExtendedRecord)(object)other).GetBlock());
	}
}
