/// <summary>
/// Extends an image descriptor with title, author and subject strings. The constructor copies each
/// property the source exposes through the matching setter, so a new instance starts with the
/// source's size, resolution, channels, palette, color settings, compression, colormap, transform,
/// metadata, timestamp, source and signature. Title, author and subject stay null until they are
/// set. CreateCopy returns the base copy cast to this type.
/// </summary>
internal class DocumentProperties : ImageDescriptor
{
	private string title;

	private string author;

	private string subject;

	public DocumentProperties(ImageDescriptor source)
	{
		SetResolution(source.GetResolution());
		SetWidth(source.GetWidth());
		SetHeight(source.GetHeight());
		SetChannelCount(source.GetChannelCount());
		SetPalette(source.GetPalette());
		SetColorType(source.GetColorType());
		SetBitDepth(source.GetBitDepth());
		SetCompression(source.GetCompression());
		SetColormap(source.GetColormap());
		SetTransform(source.GetTransform());
		SetMetadata(source.GetMetadata());
		SetTimestamp(source.GetTimestamp());
		SetSource(source.GetSource());
		SetSignature(source.GetSignature());
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetAuthor()
	{
		return author;
	}

	public void SetAuthor(string value)
	{
		author = value;
	}

	public string GetSubject()
	{
		return subject;
	}

	public void SetSubject(string value)
	{
		subject = value;
	}

	internal override ShallowCopyable CreateCopy()
	{
		return (DocumentProperties)base.CreateCopy();
	}
}
