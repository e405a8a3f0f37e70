/// <summary>
/// Holds an owner ContentInfo, an integer index and an AlignmentMode entry. Each has a plain get
/// and set accessor with no checks.
/// </summary>
internal sealed class ObjectEntryRecord : ContextHolder7
{
	private ContentInfo owner;

	private int index;

	private AlignmentMode entry;

	public ContentInfo GetOwner()
	{
		return owner;
	}

	public void SetOwner(ContentInfo A_0)
	{
		owner = A_0;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int A_0)
	{
		index = A_0;
	}

	public AlignmentMode GetEntry()
	{
		return entry;
	}

	public void SetEntry(AlignmentMode A_0)
	{
		entry = A_0;
	}
}
