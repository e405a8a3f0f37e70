/// <summary>
/// Holds an integer width, parsed by dropping the text's first two characters and its last one, so
/// xx12y yields 12. Text that is too short or not numeric throws. Accept applies the number as the
/// render context's width. ToString puts the number into a template's placeholder after the
/// separator.
/// </summary>
internal sealed class NumberedIntItem : NumericFormatBase
{
	private int number;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797625);
	}

	public int GetNumber()
	{
		return number;
	}

	public void SetNumber(int value)
	{
		number = value;
	}

	public override int IndexOf(string text)
	{
		string value = text.Substring(2, text.Length - 1 - 2);
		number = int.Parse(value);
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		IRenderOptions options = state.GetContext();
		options.SetWidth(number);
	}

	public override string ToString()
	{
		string text = NumericFormatBase.TextSeparator;
		string text2 = ResourceStrings2.GetString(-922797619);
		string text3 = ResourceStrings2.GetString(-923331296);
		string text4 = text + text2.Replace(text3, number.ToString());
		return text4;
	}
}
