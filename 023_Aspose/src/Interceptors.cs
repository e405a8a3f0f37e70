/*
 * Lets a caller install a wrapper around a source's region mapper or processor only after first
 * registering the source with a matching key through Track. A lock-guarded static table counts
 * pending registrations per source, and each invoke consumes one of them. When
 * NoOpPredicates.Reject returns true, the wrapper records each value array into a scan result
 * before forwarding it.
 */
using System.Collections.Generic;

internal sealed class Interceptors
{
	public Interceptors()
	{
	}
	/// <summary>
	/// Width holds the number of pending Track calls per source, and Height holds the most recent
	/// key.
	/// </summary>
	static readonly Dictionary<ImageSource2, Dimensions> activeSources = new Dictionary<ImageSource2, Dimensions>();
	static readonly object syncRoot = new object();
	static readonly Interceptors instance = new Interceptors();
	public static Interceptors GetInstance()
	{
		return instance;
	}
	/// <summary>
	/// Each call adds one pending registration and overwrites the key. Two Track calls before an
	/// invoke leave the count at 2, so that invoke is refused but still brings the count back to 1.
	/// </summary>
	public void Track(ImageSource2 source, int key)
	{
		lock (syncRoot)
		{
			Dimensions entry;
			entry = default(Dimensions);
			if (activeSources.TryGetValue(source, out entry))
			{
				entry = activeSources[source];
			}
			entry.Width++;
			entry.Height = key;
			activeSources[source] = entry;
		}
	}
	public void Invoke(ImageSource2 source, ImageRegion region, IRegionMapper mapper)
	{
		bool authorized;
		IRegionMapper wrapped;
		lock (syncRoot)
		{
			Dimensions entry;
			authorized = activeSources.TryGetValue(source, out entry);
			if (authorized)
			{
				// The key given to Track must equal the singleton's hash XOR the source's hash,
				// and exactly one registration must be pending. Otherwise SetMapper is not called.
				authorized = entry.Width == 1 && entry.Height == (Interceptors.GetInstance().GetHashCode() ^ source.GetHashCode());
			}
		}
		try
		{
			if (authorized)
			{
				if (NoOpPredicates.Reject((BindingSource)source))
				{
					// A BitCursor mapper on a source with more than 32 bits per pixel gets a
					// wrapper that also handles long value arrays.
					if (mapper is BitCursor && ((BindingSource)source).BitsPerPixel() > 32)
					{
						wrapped = new Interceptors.CachedForwarder(source, region, mapper as BitCursor);
					}
					else
					{
						wrapped = new Interceptors.Forwarder(source, region, mapper);
					}
				}
				else if (mapper is BitCursor && ((BindingSource)source).BitsPerPixel() > 32)
				{
					wrapped = new CachedProxy(mapper as BitCursor);
				}
				else
				{
					wrapped = new DirectInvoker(mapper);
				}
				source.SetMapper(region, wrapped);
			}
		}
		finally
		{
			// This runs even when authorization failed or SetMapper threw. The entry is removed
			// once its count reaches zero.
			lock (syncRoot)
			{
				Dimensions entry;
				if (activeSources.TryGetValue(source, out entry))
				{
					entry.Width--;
					activeSources[source] = entry;
					if (entry.Width == 0)
					{
						activeSources.Remove(source);
					}
				}
			}
		}
	}
	public void InvokeWithFallback(ImageSource2 source, ImageRegion region, CallContext context, IProcessor processor)
	{
		bool authorized;
		IProcessor wrapped;
		lock (syncRoot)
		{
			Dimensions entry;
			authorized = activeSources.TryGetValue(source, out entry);
			if (authorized)
			{
				authorized = entry.Width == 1 && entry.Height == (Interceptors.GetInstance().GetHashCode() ^ source.GetHashCode());
			}
		}
		try
		{
			if (authorized)
			{
				if (NoOpPredicates.Reject((BindingSource)source))
				{
					// Only here is the processor wrapped; otherwise the original processor is
					// installed unchanged.
					wrapped = new ProxyInvoker(source, region, context, processor);
				}
				else
				{
					wrapped = processor;
				}
				source.SetProcessor(region, context, wrapped);
			}
		}
		finally
		{
			lock (syncRoot)
			{
				Dimensions entry;
				if (activeSources.TryGetValue(source, out entry))
				{
					entry.Width--;
					activeSources[source] = entry;
					if (entry.Width == 0)
					{
						activeSources.Remove(source);
					}
				}
			}
		}
	}
	class Forwarder : LayerBase, IRegionMapper
	{
		protected readonly IRegionMapper inner;
		public Forwarder(ImageSource2 source, ImageRegion region, IRegionMapper mapper) : base(source, region)
		{
			inner = mapper;
		}
		public void MapRegion(ImageRegion region, int[] values, Extent sourceExtent, Extent targetExtent)
		{
			// The scan result is looked up by the source's hash XOR the hash of
			// ScanFactory.SyncRoot. The values are recorded with this layer's priority before the
			// inner mapper receives them.
			int key = this.GetSource().GetHashCode() ^ ScanFactory.SyncRoot.GetHashCode();
			ScanFactory.CreateScanResult((IPriorityHolder)this.GetSource(), key).Record(((LayerBase)this).GetPriority(), values, region);
			inner.MapRegion(region, values, sourceExtent, targetExtent);
		}
	}
	sealed class CachedForwarder : Interceptors.Forwarder, BitCursor, IRegionMapper
	{
		public CachedForwarder(ImageSource2 source, ImageRegion region, BitCursor cursor) : base(source, region, cursor)
		{
		}
		BitCursor Inner()
		{
			return (BitCursor)inner;
		}
		public void ForwardLongs(ImageRegion region, long[] values, Extent sourceExtent, Extent targetExtent)
		{
			int key = base.GetSource().GetHashCode() ^ ScanFactory.SyncRoot.GetHashCode();
			ScanFactory.CreateScanResult((IPriorityHolder)base.GetSource(), key).Record(((LayerBase)this).GetPriority(), values, region);
			this.Inner().ForwardLongs(region, values, sourceExtent, targetExtent);
		}
	}
}
