/*
 * Pairs a required record lookup with a map from integer keys to image bytes and returns both
 * unchanged through getters.
 */
using System;
using System.Collections.Generic;

internal sealed class ImageStore
{
	private readonly IRecordLookup source;

	private readonly IDictionary<int, byte[]> imageData;

	public IRecordLookup GetSource()
	{
		return source;
	}

	public IDictionary<int, byte[]> GetImageData()
	{
		return imageData;
	}

	public ImageStore(IRecordLookup source, IDictionary<int, byte[]> imageData)
	{
		// Only the lookup is required; imageData may be null.
		if (source == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077819876));
		}
		this.source = source;
		this.imageData = imageData;
	}
}
