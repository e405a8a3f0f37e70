/*
 * Recognises a chunk by a fixed marker through PsdDecoder and reads it into a PsdResourceBlock: a
 * chunk name, a Unicode page name, a length-prefixed name with its close flag, then a big-endian
 * entry count and that many entries.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor;

[StringValue]
internal sealed class RecordReader14 : PsdDecoder {
	public override bool CanRead(StreamContainer data) {
		return PsdDecoder.IsMatchAt(data, 1331849827);
	}

	public override ContainerSegment Read(StreamContainer data) {
		int num;
		CadName name = PsdDecoder.ReadExpectedChunk(data, typeof(PsdResourceBlock), 1331849827);
		string pageName = PsdStreamHelper.ReadSwappedUnicodeStream(data);
		bool close;
		CadName paper = new CadName(PsdStreamHelper.ReadLengthPrefixedBlock(data, out close), close);
		num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(data, 4L), 0);
		// A negative count is rejected before any entry is read.
		if (num < 0) {
			throw new InvalidDataException();
		}
		List<ContainerSegment> array = new List<ContainerSegment>();
		for (int i = 0; i < num; i++) {
			ContainerSegment entry = ImageHandlerRegistry4.LoadImage(data.Stream);
			// If no image handler recognises the stream, the entry is read as a length-prefixed
			// name followed by a big-endian Int32.
			if (entry == null) {
				CadName paper2 = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(data));
				int num2 = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(data, 4L), 0);
				entry = new IntegerPayloadRecord(paper2, num2);
			}
			array.Add(entry);
		}
		return new PsdResourceBlock(name, paper, pageName, array.ToArray());
	}
}
