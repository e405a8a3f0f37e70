/// <summary>
/// Reads a signature and throws DataException unless it is Sf32, before anything else is read. It
/// then reads a second kmq value into drf and nine floats, which GetValues returns.
/// </summary>
internal sealed class RecordHeaderReader : CurveData
{
	private byte[] rawData;

	private float[] values = new float[9];

	public RecordHeaderReader()
	{
	}

	public override void Deserialize(ByteReader reader)
	{
		dre = (ColorSpaceSignature)reader.kmq();
		ValidateHeader();
		drf = reader.kmq();
		values = reader.c(9);
	}

	protected override void ValidateHeader()
	{
		if (dre != ColorSpaceSignature.Sf32)
		{
			throw new DataException();
		}
	}

	public float[] GetValues()
	{
		return values;
	}
}
