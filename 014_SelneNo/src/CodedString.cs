/// <summary>
/// Mutable struct pairing a 16-bit code with a text; assigning it copies both fields.
/// </summary>
internal struct CodedString
{
	private ushort code;

	private string text;

	public CodedString(ushort code, string text)
	{
		this.code = code;
		this.text = text;
	}

	public ushort Code
	{
		get { return code; }
		set { code = value; }
	}

	public string Text
	{
		get { return text; }
		set { text = value; }
	}
}
