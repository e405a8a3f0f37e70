/// <summary>
/// Encodes a column as a record: type 29 with seven data bytes if either flag is set, else type 22
/// with one byte; byte 0 marks enabled, byte 1 holds flag bits.
/// </summary>
internal sealed class ChunkHeader2 : RecordBase3
{
	internal ChunkHeader2(ColumnDef column)
	{
		if (column.HasPrimaryFlag || column.HasSecondaryFlag)
		{
			RecordType = 29;
		}
		else
		{
			RecordType = 22;
		}
		short num = 1;
		if (column.HasPrimaryFlag || column.HasSecondaryFlag)
		{
			num += 6;
		}
		Data = new byte[num];
		if (column.IsEnabled())
		{
			Data[0] = 1;
		}
		if (column.HasPrimaryFlag)
		{
			Data[1] = 2;
		}
		if (column.HasSecondaryFlag)
		{
			Data[1] |= 1;
		}
	}
}
