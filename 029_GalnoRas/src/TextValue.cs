/// <summary>
/// Holds a text that is never null, since null becomes empty, and describes a file by its name,
/// qualified with that text through CssSelectorHelper.Qualify when the text is non-empty.
/// </summary>
internal sealed class TextValue : IDescriber
{
	private string folderName;

	internal TextValue(string folderName)
	{
		this.folderName = folderName == null ? string.Empty : folderName;
	}

	internal string GetText()
	{
		return folderName;
	}

	internal void SetText(string folderName)
	{
		this.folderName = folderName == null ? string.Empty : folderName;
	}

	public string Describe(IFileHandle input)
	{
		if (string.IsNullOrEmpty(folderName))
		{
			return input.GetFileName();
		}
		else
		{
			return CssSelectorHelper.Qualify(folderName, input.GetFileName());
		}
	}
}
