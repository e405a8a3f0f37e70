/*
 * Holds one piece of CAD text as serialized values: position, size, rotation angle, the text
 * itself, a font name, flags, a colour style, a quad and a header. Each getter and setter reads or
 * stores a single field with no checks. Setters store the reference they are given.
 */
using System.Security.Permissions;

[Configuration(FormatKind.Binary)]
internal sealed class CadTextData
{
	[DefaultConstructor]
	public CadTextData()
	{
	}

	public float GetX()
	{
		return this.x;
	}

	public void SetX(float value)
	{
		this.x = value;
	}

	public float GetY()
	{
		return this.y;
	}

	public void SetY(float value)
	{
		this.y = value;
	}

	public float GetWidth()
	{
		return this.width;
	}

	public void SetWidth(float value)
	{
		this.width = value;
	}

	public float GetHeight()
	{
		return this.height;
	}

	public void SetHeight(float value)
	{
		this.height = value;
	}

	public float GetAngle()
	{
		return this.angle;
	}

	public void SetAngle(float value)
	{
		this.angle = value;
	}

	public string GetText()
	{
		return this.text;
	}

	public void SetText(string value)
	{
		this.text = value;
	}

	public string GetFontName()
	{
		return this.fontName;
	}

	public void SetFontName(string value)
	{
		this.fontName = value;
	}

	public ushort GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(ushort value)
	{
		this.flags = value;
	}

	public ColorSample GetStyle()
	{
		return this.style;
	}

	public void SetStyle(ColorSample value)
	{
		this.style = value;
	}

	public FloatQuad GetQuad()
	{
		return this.quad;
	}

	public void SetQuad(FloatQuad value)
	{
		this.quad = value;
	}

	public CadHeaderData GetHeader()
	{
		return this.header;
	}

	public void SetHeader(CadHeaderData value)
	{
		this.header = value;
	}

	[Serialized]
	private float x;

	[Serialized]
	private float y;

	[Serialized]
	private float width;

	[Serialized]
	private float height;

	[Serialized]
	private float angle;

	/// <summary>
	/// The text and font name start as null, unlike the style, quad and header fields below.
	/// </summary>
	[Serialized]
	private string text;

	[Serialized]
	private string fontName;

	[Serialized]
	private ushort flags;

	/// <summary>
	/// The style, quad and header fields start as fresh instances, so a newly built object returns
	/// non-null values for them until a setter replaces them.
	/// </summary>
	[Serialized]
	private ColorSample style = new ColorSample();

	[Serialized]
	private FloatQuad quad = new FloatQuad();

	[Serialized]
	private CadHeaderData header = new CadHeaderData();
}
