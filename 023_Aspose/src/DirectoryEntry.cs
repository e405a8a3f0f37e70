/*
 * ReadEntry hands fmj + 2 to reader.d when reader.d() returns another value. It then reads a
 * length and a count, builds the eY only for a nonzero count (otherwise it stays null), and reads
 * a CmapTable of that length.
 */
using System;

internal sealed class DirectoryEntry : Command {

	CmapTable table;
	UInt16 count;
	eY reference;

	internal DirectoryEntry(Int64 offset, Int32 length) : base(offset, length) {
	}

	public CmapTable ValueOffset() {
	return table;
	}

	public eY ValueReference() {
	return this.reference;
	}

	public UInt16 ValueCount() {
	return this.count;
	}

	internal override String EntryName() {
	return ResourceCache.Lookup(596730505);
	}

	internal override void ReadEntry(DataReader reader) {
	if (reader.d() != fmj + 2U) {
		reader.d(fmj + 2U);
	}

	Int32 length = reader.ihl();
	this.count = reader.ihl();
	this.reference = this.count == 0 ? null : IndexReader.d<eY>(new eY(this.count, reader.d(), fmj, false), reader);
	table = IndexReader.d<CmapTable>(new CmapTable(fmj, length), reader);
	}
}
