/// <summary>
/// Keeps the text after the first two characters of a string passed to IndexOf, which enables the
/// tag only for strings longer than two characters and always returns 0. Accept renders a stored
/// path into the output body, and ToString wraps the path in two resource strings when enabled or
/// returns a third string otherwise.
/// </summary>
internal sealed class TiffPrefixTag : NumericFormatBase
{
	private string pathData;

	public override string GetName()
	{
		return ResourceStrings2.GetString(-922801028);
	}

	public string GetValue()
	{
		return pathData;
	}

	public void SetValue(string value)
	{
		pathData = value;
	}

	public override int IndexOf(string str)
	{
		if (str.Length > 2)
		{
			pathData = str.Substring(2);
			IsEnabled = true;
		}
		return 0;
	}

	public override void Accept(IDocumentState output)
	{
		if (pathData != null)
		{
			PathParser.Render(output.GetBody(), pathData);
		}
	}

	public override string ToString()
	{
		if (IsEnabled)
		{
			return ResourceStrings2.GetString(-922801028) + new string(pathData.ToCharArray()) + ResourceStrings2.GetString(-923309886);
		}
		return ResourceStrings2.GetString(-922801085);
	}
}
