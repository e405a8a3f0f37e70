/// <summary>
/// Stores a ChunkBase and an ImageDataType as two settable links, with no checks and no link
/// between them.
/// </summary>
internal sealed class LinkHolder : ContextHolder7
{
	private ChunkBase primaryLink;

	private ImageDataType secondaryLink;

	public ChunkBase GetPrimaryLink()
	{
		return primaryLink;
	}

	public void SetPrimaryLink(ChunkBase value)
	{
		primaryLink = value;
	}

	public ImageDataType GetSecondaryLink()
	{
		return secondaryLink;
	}

	public void SetSecondaryLink(ImageDataType value)
	{
		secondaryLink = value;
	}
}
