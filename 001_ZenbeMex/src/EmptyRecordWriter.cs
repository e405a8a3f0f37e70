/// <summary>
/// Adds nothing to dty beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyRecordWriter : dty {
	public EmptyRecordWriter()
	{
	}
}
