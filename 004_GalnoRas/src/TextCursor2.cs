/// <summary>
/// Cursor over a string with two independent indices: Advance and Retreat move only position, while
/// GetRemainder slices from offset, so moving position never changes the remainder. Neither index
/// is bounds-checked, so position can go negative.
/// </summary>
internal sealed class TextCursor2
{
	public TextCursor2(string text)
	{
		// SetPosition is private, so after construction only Advance and Retreat can change
		// position.
		this.SetPosition(0);
		this.SetOffset(0);
		this.SetText(text);
	}

	public int GetPosition()
	{
		return this.position;
	}

	private void SetPosition(int newPos)
	{
		this.position = newPos;
	}

	public string GetText()
	{
		return this.text;
	}

	public void SetText(string text)
	{
		this.text = text;
	}

	public int GetOffset()
	{
		return this.offset;
	}

	public void SetOffset(int index)
	{
		this.offset = index;
	}

	public string GetRemainder()
	{
		string text = this.GetText();
		// An offset equal to the text length gives an empty string, and a larger one makes
		// Substring throw.
		return text.Substring(this.GetOffset());
	}

	public void Retreat()
	{
		int pos = this.GetPosition();
		this.SetPosition(pos - 1);
	}

	public void Advance()
	{
		int pos = this.GetPosition();
		this.SetPosition(pos + 1);
	}

	private int position;

	private string text;

	private int offset;
}
