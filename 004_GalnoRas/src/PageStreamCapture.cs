/*
 * Captures the output of one chosen page during saving: the callback hands that page a
 * MemoryStream, keeps it, and exposes it afterwards, while other pages are left alone. Disposing
 * the capture disposes the kept stream.
 */
using PribeVik.Saving;
using System;
using System.Diagnostics;
using System.IO;

internal sealed class PageStreamCapture : IPageSavingCallback,
IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int _pageNumber;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Stream _stream;

	public PageStreamCapture(int pageNumber)
	{
		this._pageNumber = pageNumber;
	}

	public Stream GetCapturedStream()
	{
		return _stream;
	}

	private void SetCapturedStream(Stream value)
	{
		_stream = value;
	}

	#region IPageSavingCallback Members

	public void PageSaving(PageSavingArgs args)
	{
        // Only the page number given to the constructor is redirected.
        if (args.PageNumber == this._pageNumber)
		{
			MemoryStream stream = new MemoryStream();

			args.Stream = stream;
			// The stream is kept open after saving so the caller can still read it.
			args.KeepStreamOpen = true;

			this.SetCapturedStream(stream);
		}
	}

	public void OnFinish()
	{
	}

	#endregion

	#region IDisposable Members

	private void Dispose(bool disposing)
	{
		if (!disposing)
		{
            return;
        }
        // Dispose managed resources
		GetCapturedStream()?.Dispose();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	#endregion
}
