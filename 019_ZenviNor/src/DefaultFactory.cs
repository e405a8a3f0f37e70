/// <summary>
/// Overrides CreateElement so that every call returns a new MarkerByteSource.
/// </summary>
internal sealed class DefaultFactory : ConditionalWriterBase
{
	internal override StyledElement CreateElement()
	{
		return new MarkerByteSource();
	}
}
