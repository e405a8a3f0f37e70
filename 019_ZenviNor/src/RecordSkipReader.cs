/*
 * Skips the body of a record by seeking forward by the length it reports, and returns the skipper
 * record in place of the original.
 */
using System.IO;

internal sealed class RecordSkipReader : RecordReader11
	{
		protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
		{
			RecordSkipper2 skipper = new RecordSkipper2(record);
			// A zero value means there is nothing to skip, so no seek happens.
			if (skipper.GetFlags5() != 0)
			{
				reader.BaseStream.Seek(skipper.GetFlags5(), SeekOrigin.Current);
			}
			record = skipper;
			return true;
		}
	}
