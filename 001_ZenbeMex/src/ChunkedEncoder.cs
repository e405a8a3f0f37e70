/*
 * Renders a range of pages from the content source into an in-memory stream in one of two formats,
 * loading each page on first use and keeping it in the pages array. ToStream and ToStreamFrom both
 * go through ToStreamRange, which checks the range before it touches the cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

internal sealed class ChunkedEncoder : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IContentSource2 source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ResultSet results;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EntryInput[] pages;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int pageCount;

	public int GetLength()
	{
		return pageCount;
	}

	public Stream ToStream(gbu format)
	{
		return ToStreamRange(format, 0, GetLength());
	}

	public Stream ToStreamFrom(gbu format, int index)
	{
		return ToStreamRange(format, index, 1);
	}

	public Stream ToStreamRange(gbu format, int index, int count)
	{
		ValidateRange(index, count);
		// The cache is created on the first render, sized by GetLength, and later calls reuse it.
		if (pages == null)
		{
			pages = new EntryInput[GetLength()];
		}
		ArraySlice<EntryInput> slice = new ArraySlice<EntryInput>(pages, index, count);
		for (int i = 0; i < count; i++)
		{
			ref EntryInput page = ref slice[i];
			// Only empty slots are loaded, so a page already fetched through this ref is not
			// fetched again.
			if (page == null)
			{
				page = LoadPage(index + i);
			}
		}
		pbb options = new pbb();
		options.dhht(true);
		options.dhht((byte)100);
		DocumentConverter converter = new DocumentConverter();
		MemoryStream memoryStream = new MemoryStream();
		switch (format)
		{
		case gbu.bjwx:
			converter.WritePagesToStream((IReadOnlyCollection<EntryInput>)slice.ToArray(), memoryStream);
			break;
		case gbu.bjwz:
			converter.WritePagesAsSvg((IReadOnlyCollection<EntryInput>)slice.ToArray(), memoryStream, options);
			break;
		default:
			throw new NotImplementedException();
		}
		// Rewinds the stream so the caller reads from the first byte, not from the end.
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}

	public void Dispose()
	{
		results?.Dispose();
	}

	private void ValidateRange(int index, int count)
	{
		if (index < 0 || index >= source.GetVersion())
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1246908901));
		}
		// Both bounds come from source.GetVersion. With 5, index 3 and count 2 pass, but count 3
		// reaches 6 and throws.
		if (count <= 0 || index + count > source.GetVersion())
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1246908882));
		}
	}

	private EntryInput LoadPage(int index)
	{
		// Asks the source for the span from index to index and keeps only the first page it
		// returns.
		return source.GetPage(index, index).First();
	}
}
