/*
 * WriteChunk fills a SampleSet2 with Int16 values read from the reader. WriteHeader writes nothing
 * and only checks the element type. Other element types throw ArgumentException.
 */
using System;

internal sealed class TrailerRecordHandler : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		SampleSet2 samples = (object)element as SampleSet2;
		if (samples == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
		}
		// The count is the record offset minus 3: offset 10 reads 7 values, and an offset of 3 or
		// less leaves the samples unset.
		long count = (long)record.GetOffset() - 3L;
		if (count > 0L)
		{
			samples.SetSamples(reader.ReadInt16Array((int)count));
		}
	}

	public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
	{
		if (element is SampleSet2)
		{
			return;
		}
		throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
	}
}
