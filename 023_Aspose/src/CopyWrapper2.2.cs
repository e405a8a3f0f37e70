/// <summary>
/// Wraps a RecordBase3 by passing it to the base constructor, adding no members.
/// </summary>
internal sealed class CopyWrapper2 : RecordBase3
{
	internal CopyWrapper2(RecordBase3 source) : base(source)
	{
	}
}
