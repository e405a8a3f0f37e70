/*
 * Reads one table entry in fixed order: tag, flags, a run code header, a length, then a typed
 * payload. It returns a copy of the filled struct.
 */
using System;
using System.IO;
internal struct TableEntry {
	public UInt16 tag;
	public UInt16 flags;
	public RunCodeField header;
	public UInt16 length;
	public TypedArrayReader payload;
	public TableEntry Read(System.IO.BinaryReader reader) {
		this.tag = reader.ReadUInt16();
		this.flags = reader.ReadUInt16();
		RunCodeField field = default(RunCodeField);
		this.header = field.ReadFrom(reader);
		this.length = reader.ReadUInt16();
		TypedArrayReader arrayReader = default(TypedArrayReader);
		ModeWord2 run = this.header.GetRun();
		// Bits 10 to 13 of the header's run pick the payload kind, and the length is passed along
		// with it.
		this.payload = arrayReader.Read(reader, this.length, (RecordKind5)run.GetBits10To13());
		return  this;
	}
}
