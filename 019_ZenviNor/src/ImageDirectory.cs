/*
 * Parses a binary directory header and the record lists it points to, keeping each parsed value in
 * a private field behind a get/set pair. ReadFrom reads a fixed header, then a 20-byte extension
 * only when kind is 2, then a count and a table of 8-byte references. It then seeks to each
 * referenced offset and reads that offset's records into the content table. The reader's position
 * ends wherever the last record list stops, not after the reference table.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ImageDirectory
{
	private ushort majorVersion;

	private ushort minorVersion;

	private uint length;

	private Guid id;

	private uint kind;

	private Guid typeGuid;

	private uint dataOffset;

	private Guid extraId;

	private uint extraValue;

	private ReferenceTable content;

	private ReferenceTable trailer;

	public ushort GetMajorVersion()
	{
		return this.majorVersion;
	}

	public void SetMajorVersion(ushort value)
	{
		this.majorVersion = value;
	}

	public ushort GetMinorVersion()
	{
		return this.minorVersion;
	}

	public void SetMinorVersion(ushort value)
	{
		this.minorVersion = value;
	}

	public uint GetLength()
	{
		return this.length;
	}

	public void SetLength(uint value)
	{
		this.length = value;
	}

	public Guid GetId()
	{
		return this.id;
	}

	public void SetId(Guid value)
	{
		this.id = value;
	}

	public uint GetKind()
	{
		return this.kind;
	}

	public void SetKind(uint value)
	{
		this.kind = value;
	}

	public Guid GetTypeGuid()
	{
		return this.typeGuid;
	}

	public void SetTypeGuid(Guid value)
	{
		this.typeGuid = value;
	}

	public uint GetDataOffset()
	{
		return this.dataOffset;
	}

	public void SetDataOffset(uint value)
	{
		this.dataOffset = value;
	}

	public Guid GetExtraId()
	{
		return this.extraId;
	}

	public void SetExtraId(Guid value)
	{
		this.extraId = value;
	}

	public uint GetExtraValue()
	{
		return this.extraValue;
	}

	public void SetExtraValue(uint value)
	{
		this.extraValue = value;
	}

	public ReferenceTable GetContent()
	{
		return this.content;
	}

	public void SetContent(ReferenceTable value)
	{
		this.content = value;
	}

	public ReferenceTable GetTrailer()
	{
		return this.trailer;
	}

	public void SetTrailer(ReferenceTable value)
	{
		this.trailer = value;
	}

	public void ReadFrom(BinaryReader reader)
	{
		this.SetMajorVersion(reader.ReadUInt16());
		this.SetMinorVersion(reader.ReadUInt16());
		this.SetLength(reader.ReadUInt32());
		this.SetId(new Guid(reader.ReadBytes(16)));
		this.SetKind(reader.ReadUInt32());
		this.SetTypeGuid(new Guid(reader.ReadBytes(16)));
		this.SetDataOffset(reader.ReadUInt32());
		// Only kind 2 carries the extra GUID and value; for any other kind these fields keep their
		// previous values and the reference table follows directly.
		if (this.GetKind() == 2u)
		{
			this.SetExtraId(new Guid(reader.ReadBytes(16)));
			this.SetExtraValue(reader.ReadUInt32());
		}
		// A new table is built on every call and replaces any earlier content; the trailer is left
		// untouched.
		ReferenceTable table = new ReferenceTable();
		table.SetNextId(reader.ReadUInt32());
		// This second word is the reference count used by both loops below.
		table.SetLastId(reader.ReadUInt32());
		this.SetContent(table);
		long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
		// Each reference takes 8 bytes, so a count of 10 needs 80 bytes left; checking before the
		// loop rejects an oversized count up front, and the long arithmetic keeps the product from
		// overflowing.
		if ((long)this.GetContent().GetLastId() * 8L > remaining)
		{
			throw new EndOfStreamException();
		}
		for (int i = 0; i < this.GetContent().GetLastId(); i++)
		{
			ElementReference reference = new ElementReference();
			reference.SetTarget((LabelKind)reader.ReadUInt32());
			reference.SetId(reader.ReadUInt32());
			this.GetContent().GetItems().Add(reference);
		}
		RecordListReader recordReader = new RecordListReader();
		// This runs only after every reference has been read, because each seek moves the reader
		// away from the reference table.
		for (int j = 0; j < this.GetContent().GetLastId(); j++)
		{
			// Reference ids are offsets relative to dataOffset; with dataOffset 0x100 and id 0x20,
			// records are read from position 0x120.
			long position = (long)this.GetDataOffset() + (long)this.GetContent().GetItems()[j].GetId();
			// Positions past the end are rejected, but one exactly at the stream length still
			// passes this check.
			if (position > reader.BaseStream.Length)
			{
				throw new EndOfStreamException();
			}
			reader.BaseStream.Seek(position, SeekOrigin.Begin);
			this.GetContent().GetEntries().AddRange(recordReader.ReadEntities(this.GetContent().GetItems()[j].GetTarget(), reader));
		}
	}
}
