/// <summary>
/// Abstract base whose subclasses fill a list from text in BuildItems. A null processor is replaced
/// by a MatchTreeBuilder over the shared ValueRegistry cache, lock and lookup, and a null table by
/// MappingTable.CreateAlternateTable().
/// </summary>
internal abstract class ContentBuilderBase {
	#region Constructors

	protected ContentBuilderBase(MappingTable table, IEntryProcessor source) {
		fallbackSource = source ?? new MatchTreeBuilder(new RegexCache(ValueRegistry.cache, ValueRegistry.cacheLock), ValueRegistry.lookup);
		options = table ?? MappingTable.CreateAlternateTable();
	}
	#endregion

	protected abstract void BuildItems(string text, System.Collections.Generic.IList<EntryValue> items);

	protected readonly IEntryProcessor fallbackSource;

	public readonly MappingTable options;
}
