/// <summary>
/// Reads one integer at the start of a read and writes a zero integer at the end.
/// </summary>
internal class ClassDataSection : SweptSurfaceHandler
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
