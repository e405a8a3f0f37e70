internal sealed class IndexedName : ContextBase2
{
	private readonly int index;

	private readonly string name;

	/// <summary>
	/// Initializes a new instance of this class.
	/// </summary>
	public IndexedName(IEmbeddedResource resource, int index, string name)
		: base(resource)
	{
		this.index = index;
		this.name = name;
	}

	/// <summary>
	/// Returns the index.
	/// </summary>
	public int GetIndex()
	{
		return index;
	}

	/// <summary>
	/// Returns a value indicating whether the index is set.
	/// </summary>
	public bool HasIndex()
	{
		// A negative index means the index is not set.
		return GetIndex() >= 0;
	}

	/// <summary>
	/// Returns the name.
	/// </summary>
	public string GetName()
	{
		return name;
	}

	/// <summary>
	/// Always locked, whatever resource it wraps.
	/// </summary>
	public override bool IsLocked => true;
}
