/// <summary>
/// Adds only a constructor that forwards the source instance to its base.
/// </summary>
internal sealed class WrappedRecord : IEntryStore
{
	internal WrappedRecord(IEntryStore source)
		: base(source)
	{
	}
}
