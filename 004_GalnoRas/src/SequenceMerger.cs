internal sealed partial class SequenceMerger
{
	private CompactTrie source;
	private CompactTrie target;

	/// <summary>
	/// Holds one entry per target word, and Merge hands this same array to both mappers before
	/// IndexMap returns it.
	/// </summary>
	private int[] indexMap;

	/// <summary>
	/// Constructor
	/// </summary>
	public SequenceMerger(CompactTrie source, CompactTrie target)
	{
		this.source = source;
		this.target = target;

		this.indexMap = new int[target.GetWordCount()];
	}

	public int[] IndexMap()
	{
		return this.indexMap;
	}

	public void Release()
	{
		// Only source is released, while target is just dropped. A second call does nothing, and
		// Merge must run before Release because it reads source.
		if (this.source != null)
		{
			this.source.Release();
			this.source = null;
			this.target = null;
		}
	}

	public CompactTrie Merge()
	{
		SourceIndexCallback callback = new SourceIndexCallback();
		// Besides the shared map, this mapper also gets the source word count.
		SizedIndexMapper sizedMapper = new SizedIndexMapper(this.indexMap, this.source.GetWordCount());
		IndexMapper mapper = new IndexMapper(this.indexMap);
		NullTransform transform = new NullTransform();

		return MergeEngine.Merge(this.source, this.target, callback, sizedMapper, mapper, transform);
	}

	private sealed partial class IndexMapper : IIntCalculator
	{
		private int[] map;

		public IndexMapper(int[] map)
		{
			this.map = map;
		}
	}

	private sealed partial class SizedIndexMapper : IIndexMapper
	{
		private int[] map;
		private int size;

		public SizedIndexMapper(int[] map, int size)
		{
			this.map = map;
			this.size = size;
		}
	}
}
