/// <summary>
/// Null prefixes become empty, and an empty prefix leaves the resource file name unformatted.
/// </summary>
internal sealed class PrefixedText : IResourceNameProvider
{
	private string prefix;

	internal PrefixedText(string A_0)
	{
		prefix = ((A_0 == null) ? string.Empty : A_0);
	}

	internal string GetValue()
	{
		return prefix;
	}

	internal void SetValue(string A_0)
	{
		prefix = ((A_0 == null) ? string.Empty : A_0);
	}

	public string BuildDataUri(IResourceHandle A_0)
	{
		if (string.IsNullOrEmpty(prefix))
		{
			return A_0.FullFileName();
		}
		return FileNameFormatter.FormatFileName(prefix, A_0.FullFileName());
	}
}
