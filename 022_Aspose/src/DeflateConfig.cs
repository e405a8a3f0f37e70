internal sealed partial class DeflateConfig
{
	public int LazyMatch;

	public int GoodLength;

	public int NiceLength;

	public int MaxChain;

	public DeflateFunction Function;

	private static readonly DeflateConfig[] configurationTable;

	/// <summary>
	/// Fills one entry for each compression level 0 to 9, indexed by level. The constructor takes
	/// good, lazy, nice and chain in that order, which differs from the field order. So array[5]
	/// sets GoodLength 8, LazyMatch 16, NiceLength 32 and MaxChain 32. Level 0 is all zeros with
	/// the stored function, 1 to 3 use the fast function and 4 to 9 the slow one.
	/// </summary>
	static DeflateConfig()
	{
		DeflateConfig[] array = new DeflateConfig[10];
		array[0] = new DeflateConfig(0, 0, 0, 0, DeflateFunction.Stored);
		array[1] = new DeflateConfig(4, 4, 8, 4, DeflateFunction.Fast);
		array[2] = new DeflateConfig(4, 5, 16, 8, DeflateFunction.Fast);
		array[3] = new DeflateConfig(4, 6, 32, 32, DeflateFunction.Fast);
		array[4] = new DeflateConfig(4, 4, 16, 16, DeflateFunction.Slow);
		array[5] = new DeflateConfig(8, 16, 32, 32, DeflateFunction.Slow);
		array[6] = new DeflateConfig(8, 16, 128, 128, DeflateFunction.Slow);
		array[7] = new DeflateConfig(8, 32, 128, 256, DeflateFunction.Slow);
		array[8] = new DeflateConfig(32, 128, 258, 1024, DeflateFunction.Slow);
		array[9] = new DeflateConfig(32, 258, 258, 4096, DeflateFunction.Slow);
		configurationTable = array;
	}

	private DeflateConfig(int goodLength, int lazyMatch, int niceLength, int maxChain, DeflateFunction function)
	{
		GoodLength = goodLength;
		LazyMatch = lazyMatch;
		NiceLength = niceLength;
		MaxChain = maxChain;
		Function = function;
	}
}
