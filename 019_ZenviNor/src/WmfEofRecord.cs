/// <summary>
/// WMF end-of-file record that sets its type to Eof and initializes its flags.
/// </summary>
internal sealed class WmfEofRecord : ShapeRecord5
{
	public WmfEofRecord()
	{
		SetLink(WmfRecordType.Eof);
		InitFlags();
	}
}
