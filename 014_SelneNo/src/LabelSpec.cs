/// <summary>
/// Mutable holder for an id, a width, a height and a label text.
/// </summary>
[Label]
internal sealed class LabelSpec
{
	private int id;

	private float width;

	private float height;

	private string text;

	public LabelSpec(int id, float width, float height, string text)
	{
		this.id = id;
		this.width = width;
		this.height = height;
		// Null text becomes string.Empty here, but SetText stores null as given.
		this.text = text ?? string.Empty;
	}

	/// <summary>
	/// Unpacks the SizeF into the four-argument constructor.
	/// </summary>
	public LabelSpec(int id, SelneNo.SizeF size, string text)
		: this(id, size.Width, size.Height, text)
	{
	}

	public int GetId()
	{
		return id;
	}

	public void SetId(int value)
	{
		id = value;
	}

	public float GetWidth()
	{
		return width;
	}

	public void SetWidth(float value)
	{
		width = value;
	}

	public float GetHeight()
	{
		return height;
	}

	public void SetHeight(float value)
	{
		height = value;
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}
}
