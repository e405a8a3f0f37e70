/// <summary>
/// A holder that pairs a header reference with a document settings set; both start null until their
/// setters are called.
/// </summary>
internal sealed class SectionReferences
{
	private HeaderRef primary;

	private DocumentSettingsSet secondary;

	public SectionReferences()
	{
	}

	internal HeaderRef GetPrimary()
	{
		return primary;
	}

	internal void SetPrimary(HeaderRef value)
	{
		primary = value;
	}

	internal DocumentSettingsSet GetSecondary()
	{
		return secondary;
	}

	internal void SetSecondary(DocumentSettingsSet value)
	{
		secondary = value;
	}
}
