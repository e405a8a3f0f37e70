/// <summary>
/// Adds no members; construction passes the given record straight to the RecordBase3 constructor.
/// </summary>
internal sealed class ViewWrapper : RecordBase3
{
	internal ViewWrapper(RecordBase3 image) : base (image)
	{
	}
}
