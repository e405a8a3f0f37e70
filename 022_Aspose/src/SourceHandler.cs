internal abstract partial class SourceHandler
{
	private OptionsKind _dependedImageGuids;

	/// <summary>
	/// Stores the guids through SetSourceGuids instead of assigning a field directly.
	/// </summary>
	protected internal SourceHandler(OptionsKind sourceGuids)
	{
		this.SetSourceGuids(sourceGuids);
	}
}
