/// <summary>
/// Reads length-prefixed tagged fields until field number 0: field 1 sets Fill, field 2 sets Body,
/// and any other field, 3 and 4 included, is skipped by its wire type.
/// </summary>
internal sealed class RecordReader7
{
	internal FillStyle6 Fill;

	internal PointData Body;

	internal static RecordReader7 Read(ByteReader2 a)
	{
		RecordReader7 reader = new RecordReader7();
		reader.ReadFields(a);
		return reader;
	}

	private void ReadFields(ByteReader2 a)
	{
		a.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = a.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				return;
			case 1:
				Fill = FillStyle6.bfpn(a);
				continue;
			case 2:
				Body = PointData.Read(a);
				continue;
			default:
				a.SkipField(token.wireType);
				continue;
			case 3:
			case 4:
				break;
			}
			a.SkipField(token.wireType);
		}
	}
}
