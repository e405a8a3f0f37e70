/*
 * Page-saving callback that sends each saved page into its own memory stream and keeps the streams
 * in save order for later reading. Disposing the collector disposes all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PribeVik.Saving;

internal sealed class MemoryPageCollector : IPageSavingCallback, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly List<MemoryStream> streams = new List<MemoryStream>();

	public MemoryPageCollector()
	{
	}

	public List<MemoryStream> Streams()
	{
		return this.streams;
	}

	public void PageSaving(PageSavingArgs args)
	{
		MemoryStream memoryStream = new MemoryStream();
		args.Stream = memoryStream;
		// Keeps the stream open after the page is written, so the collected bytes stay readable.
		args.KeepStreamOpen = true;
		Streams().Add(memoryStream);
	}

	public void OnFinish()
	{
	}

	private void Dispose(bool disposing)
	{
		if (!disposing)
		{
			return;
		}
		foreach (MemoryStream item in Streams())
		{
			item.Dispose();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
