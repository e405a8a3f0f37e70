/*
 * Reads one subtable per offset, each offset taken relative to this entry's own offset, and
 * chooses the record type from the tag and the format read at that position. Tags 1, 2 and 8 need
 * a matching format, tags 4 and 6 accept any format, and a format mismatch or any other tag falls
 * back to a raw subtable.
 */
using System.Collections.Generic;

	/// <summary>
	/// The reader is seeked before each format read, so the offsets need not be sorted, and values
	/// keep the order of the offset list; for example tag 2 with format 1 gives a raw subtable.
	/// </summary>
	internal sealed class CoverageTableBuilder:DirectoryEntry{public CoverageTableBuilder():base()            {            }internal override void ParseValues(List<ushort> offsets,TableReader reader){for(int i=0;i<offsets.Count;i++) {long offset=(entryOffset+offsets[i]);reader.Seek(offset);int format=reader.ReadFormat();switch (tagId){case 1:if(format==1) {this.values.Add(DirectoryEntry.ReadEntry<ItemSource>(new ItemSource(offset,format),reader));}else {this.values.Add(DirectoryEntry.ReadEntry<RawSubtable>(new RawSubtable(offset,format),reader));}break;case 2:if(format==2) {this.values.Add(DirectoryEntry.ReadEntry<GridRecord>(new GridRecord(offset,format),reader));}else {this.values.Add(DirectoryEntry.ReadEntry<RawSubtable>(new RawSubtable(offset,format),reader));}break;case 4:case 6:this.values.Add(DirectoryEntry.ReadEntry<ItemSource2>(new ItemSource2(offset,format),reader));break;case 8:if(format==2) {this.values.Add(DirectoryEntry.ReadEntry<PairRecord>(new PairRecord(offset,format),reader));}else {this.values.Add(DirectoryEntry.ReadEntry<RawSubtable>(new RawSubtable(offset,format),reader));}break;default:this.values.Add(DirectoryEntry.ReadEntry<RawSubtable>(new RawSubtable(offset,format),reader));break;}}}}
