/*
 * Construction passes a new PsdLoadOptions to ync. The class also tracks loaded and modified
 * flags, a read-only mode and a cache.
 */
using Aspose.PSD.ImageLoadOptions;

internal sealed partial class PsdLoadState
{
	public PsdLoadState() 
	{
		ync(new PsdLoadOptions());
	}
	
	private bool isLoaded;
	private bool isModified;

	private ReadOnlyMode readOnlyMode;
	private LongIntCache<long, int> cache;
}
