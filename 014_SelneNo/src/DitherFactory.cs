/// <summary>
/// Returns a new EmptyDocumentOptions instance as the ditherer on each call.
/// </summary>
internal sealed class DitherFactory : DitherFactoryBase
{
	public IDitherer CreateDitherer()
	{
		return new EmptyDocumentOptions();
	}
}
