/// <summary>
/// Sealed ChannelTransformBase subclass whose constructor only forwards a HeaderHolder to its base.
/// </summary>
internal sealed class DocumentReader : ChannelTransformBase
{
	public DocumentReader(HeaderHolder imageOptions) : base(imageOptions)
	{
	}
}
