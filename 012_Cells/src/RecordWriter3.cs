/// <summary>
/// Writes record type 46 with a 51-byte body. Byte 0 holds flag bits (2 for bxsu, 1 for bxst),
/// followed by 10-byte slots at offsets 1, 11, 21 and 31. A slot at 41 is written only when either
/// flag is set.
/// </summary>
internal sealed class RecordWriter3 : RecordBase3
{
	[TrackedAttribute]
	internal Workbook output;

	internal RecordWriter3(Workbook workbook)
	{
		typeCode = 46;
		output = workbook;
	}

	internal void WriteHeader(StringEntry entry)
	{
		bodyBytes = new byte[51];
		int num = 0;
		if (entry.bxsu)
		{
			num |= 2;
		}
		if (entry.bxst)
		{
			num |= 1;
		}
		bodyBytes[0] = (byte)num;
		WriteEntry(1, entry.bxsm);
		WriteEntry(11, entry.bxso);
		WriteEntry(21, entry.bxsn);
		WriteEntry(31, entry.bxsp);
		if (entry.bxsu || entry.bxst)
		{
			WriteEntry(41, entry.bxsq);
		}
	}

	private void WriteEntry(int offset, hd sb)
	{
		bodyBytes[offset] = (byte)BitCodec.camj(sb.llb);
		RecordBase3.cagq(bodyBytes, offset + 2, sb.lla, 64, output);
	}
}
