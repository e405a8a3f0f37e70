/// <summary>
/// Discards one integer when reading starts and writes integer zero when reading ends.
/// </summary>
internal class ReactorCodec : RegionEntity
{
	protected override void OnReadStart()
	{
		ReadInt();
	}

	protected override void OnReadEnd()
	{
		reader.WriteInteger(0);
	}
}
