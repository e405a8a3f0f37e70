/// <summary>
/// Record of type 585 whose data copies the source's raw bytes, or is an empty array when those are
/// null.
/// </summary>
internal sealed class ColumnRecord : RecordBase3
{
	internal ColumnRecord(CellReference3 source)
	{
		this.recordType = 585;
		if (source.GetRawBytes() != null)
		{
			int num = source.GetRawBytes().Length;
			this.data = new byte[num];
			System.Array.Copy(source.GetRawBytes(), 0, this.data, 0, num);
		}
		else
		{
			this.data = new byte[0];
		}
	}
}
