/*
 * Keeps the state shared while image forms are written. That state is a cache from image bytes and
 * bounds to the result string, a form writer created on first use, a running counter, and named
 * CMap writers that are written in sorted order.
 */
using Aspose.Slides;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SortedEntryWriter
{
	private readonly PostScriptWriter2 owner;

	private readonly JpegSaveSettings options;

	private PdfImageFormWriter formWriter;

	private int counter;

	private readonly HashedCache<string> cache = new HashedCache<string>();

	private readonly Dictionary<string, CMapWriter> cmaps = new Dictionary<string, CMapWriter>();

	internal SortedEntryWriter(PostScriptWriter2 owner, JpegSaveSettings options)
	{
		this.owner = owner;
		this.options = options;
	}

	[FeatureFlag(false)]
	public void WriteEntries(Stream output)
	{
		string[] array = new string[cmaps.Count];
		cmaps.Keys.CopyTo(array, 0);
		// Sorting the names makes the output order independent of the dictionary's order.
		Array.Sort(array);
		string[] array2 = array;
		foreach (string name in array2)
		{
			cmaps[name].WriteCMap(output);
		}
	}

	internal string GetCachedResult(byte[] data, RelativeBounds bounds)
	{
		string value = cache.Get(data, bounds);
		// A cached value without text counts as a miss. The image is then encoded and written
		// through the form writer, and the result is stored for later calls with the same data and
		// bounds.
		if (!TextUtilities.HasText(value))
		{
			ImageEncoder encoder = ImageEncoder.CreateForImage(this, data, bounds);
			value = GetFormWriter().WriteForm(encoder);
			cache.Set(data, bounds, value);
		}
		return value;
	}

	internal int NextValue()
	{
		// Returns the current value and then increments it, giving 0, then 1, then 2.
		return counter++;
	}

	private PdfImageFormWriter GetFormWriter()
	{
		return formWriter ?? (formWriter = new PdfImageFormWriter(this));
	}

	internal PostScriptWriter2 GetOwner()
	{
		return owner;
	}

	internal JpegSaveSettings GetOptions()
	{
		return options;
	}
}
