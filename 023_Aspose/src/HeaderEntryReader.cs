/*
 * Checks for an ASCII signature at the given position. When it matches, reads a TIFF directory 8
 * bytes past that position, or 18 bytes past it when header bytes 12 and 13 are both 0xFF. Any
 * exception, including a header shorter than 14 bytes, yields false.
 */
using System;
using System.Collections.Generic;
using System.Text;
internal sealed class HeaderEntryReader : IRecordReader {
	public HeaderEntryReader() {
	}
	public bool ReadRecord(ArrayReader reader,long position,List<IfdEntry> entries) {
		byte[] header;
		bool result;
		try {
			header=reader.ReadBytes(position,Math.Min(14L,reader.Length()-position));
			if(!Encoding.ASCII.GetString(header,0,header.Length).StartsWith(ResourceStrings.GetString(-1405866681))) {
				return false;
			}
			int offset=8;
			if(header[12]==255&&header[13]==255) {
				offset=18;
			}
			entries.AddRange(TiffReader.ReadDirectory(reader,position+offset));
			result=true;
		} catch(Exception) {
			result=false;
		}
		return result;
	}
}
