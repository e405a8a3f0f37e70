/// <summary>
/// Copies title, author and subject from another DocumentProperties when built, and in CreateCopy
/// replaces the copy's extra data with extraData.CreateCopy(), so extraData must be set before
/// copying.
/// </summary>
internal sealed class CloneableContext : DocumentProperties
{
	private ExtraData extraData;

	public CloneableContext(DocumentProperties other)
		: base(other)
	{
		SetTitle(other.GetTitle());
		SetAuthor(other.GetAuthor());
		SetSubject(other.GetSubject());
	}

	public ExtraData GetExtraData()
	{
		return extraData;
	}

	public void SetExtraData(ExtraData value)
	{
		extraData = value;
	}

	internal override ShallowCopyable CreateCopy()
	{
		CloneableContext copy = (CloneableContext)base.CreateCopy();
		copy.extraData = (ExtraData)extraData.CreateCopy();
		return copy;
	}
}
