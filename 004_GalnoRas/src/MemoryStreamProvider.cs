/*
 * Gives out a new in-memory stream for each request, whichever GetStream overload is called, and
 * records every stream it creates in one list that GetStreams exposes. ReleaseStream does nothing,
 * so the streams stay open and listed until Dispose releases them together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Aspose.Svg.IO;
/// <inheritdoc />
internal sealed class MemoryStreamProvider : ICreateStreamProvider, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	readonly List<MemoryStream> _streams = new List<MemoryStream>();
	/// <summary>
	/// List of streams that was created by provider.
	/// </summary>
	public List<MemoryStream> GetStreams()
	{
		return _streams;
	}
	/// <inheritdoc />
	public Stream GetStream(string name, string extension)
	{
		MemoryStream ms;
		GetStreams().Add(ms = new MemoryStream());
		return ms;
	}
	/// <inheritdoc />
	public Stream GetStream(string name, string extension, int pageNumber)
	{
		MemoryStream ms = new MemoryStream();
		GetStreams().Add(ms);
		return ms;
	}
	/// <inheritdoc />
	public void ReleaseStream(Stream stream)
	{
	}
	protected void Dispose9(bool disposing)
	{
		if (!disposing)
		{
			return;
		}
		// The streams are disposed but stay in the list, so GetStreams still returns them after
		// Dispose.
		foreach (var memoryStream in GetStreams())
		{
			memoryStream.Dispose();
		}
	}
	/// <inheritdoc />
	public void Dispose()
	{
		Dispose9(true);
		GC.SuppressFinalize(this);
	}
}
