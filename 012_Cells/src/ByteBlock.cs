/// <summary>
/// Builds a record with type code 1043 whose body bytes are the serialized ExtendedData built from
/// the given renderer.
/// </summary>
internal sealed class ByteBlock : RecordBase3
{
	internal ByteBlock(CellRangeRenderer renderer)
	{
		typeCode = 1043;
		ExtendedData data = new ExtendedData(renderer);
		byte[] array = new byte[data.GetSerializedSize()];
		data.Serialize(array, 0);
		bodyBytes = array;
	}
}
