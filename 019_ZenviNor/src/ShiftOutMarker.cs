/// <summary>
/// Node named by the single control character U+000E that tells the document state to shift out
/// when visited; IndexOf always reports 0.
/// </summary>
internal sealed class ShiftOutMarker : NamedNodeBase
{
	public static readonly string ShiftOut = new string(new char[1]
	{
		'\u000e'
	});

	public override string GetName()
	{
		return ShiftOut;
	}

	public override void Accept(IDocumentState state)
	{
		state.ShiftOut();
	}

	public override int IndexOf(string value)
	{
		return 0;
	}

	public override string ToString()
	{
		return ShiftOut;
	}
}
