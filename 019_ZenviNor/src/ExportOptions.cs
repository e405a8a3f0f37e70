/// <summary>
/// Carries width, height, a compression flag, title, comment and a FontStyles value in the field
/// named encoder. Anyone can read them, but the setters are internal, so only code in this assembly
/// can change them, and none of the setters checks its value.
/// </summary>
[StringValue]
internal sealed class ExportOptions
{
	private int width;

	private int height;

	private bool compressed;

	private string title;

	private string comment;

	private FontStyles encoder;

	public int GetWidth()
	{
		return width;
	}

	internal void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	internal void SetHeight(int value)
	{
		height = value;
	}

	public bool GetCompressed()
	{
		return compressed;
	}

	internal void SetCompressed(bool value)
	{
		compressed = value;
	}

	public string GetTitle()
	{
		return title;
	}

	internal void SetTitle(string value)
	{
		title = value;
	}

	public string GetComment()
	{
		return comment;
	}

	internal void SetComment(string value)
	{
		comment = value;
	}

	public FontStyles GetEncoder()
	{
		return encoder;
	}

	internal void SetEncoder(FontStyles value)
	{
		encoder = value;
	}
}
