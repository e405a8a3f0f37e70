/*
 * Base for a named resource read from a stream starting at a given offset, which the resource may
 * or may not own. Readers rewind the shared stream to that offset before use, a Base64 copy of the
 * content is cached after the first request, and Dispose releases the stream, clears the cache and
 * raises a disposed event once. Handlers for that event are added and removed without locks.
 */
using System;
using System.IO;
using System.Threading;

internal abstract partial class ResourceBase : IFileHandle, IDisposeNotifier, IDisposable, IEquatable<IFileHandle>, IEquatable<ResourceBase>
{
	protected string resourceName;

	protected long streamOffset;

	protected Stream contentStream;

	protected string cachedText;

	private bool isDisposed;

	/// <summary>
	/// When false, Dispose leaves the stream open for whoever supplied it.
	/// </summary>
	protected readonly bool ownsStream;

	private EventHandler disposedHandler;

	protected ResourceBase(bool ownsStream)
	{
		this.ownsStream = ownsStream;
	}

	public string GetName()
	{
		return this.resourceName;
	}

	public string GetFileName()
	{
		return string.Concat(this.resourceName, StringTable.Lookup(678439653), this.GetFormat().GetSummary());
	}

	IHeaderInfo IFileHandle.GetFileType()
	{
		return (IHeaderInfo)this.GetFormat();
	}

	public Stream GetContentStream()
	{
		if (this.isDisposed)
		{
			throw new ObjectDisposedException(StringTable.Lookup(678650810));
		}
		// Each call rewinds to the offset and hands out the same stream object, so all callers
		// share its position.
		this.contentStream.Position = this.streamOffset;
		return this.contentStream;
	}

	public string GetExtension()
	{
		if (this.isDisposed)
		{
			throw new ObjectDisposedException(StringTable.Lookup(678650810));
		}
		if (this.cachedText != null)
		{
			return this.cachedText;
		}
		this.contentStream.Position = this.streamOffset;
		// The position is reset after encoding too, so the next reader starts at the content
		// start; later changes to the stream do not refresh the cached text.
		this.cachedText = DataUriHelper.ToBase64(this.contentStream, true);
		this.contentStream.Position = this.streamOffset;
		return this.cachedText;
	}

	public void SetPassword(string path)
	{
		if (this.isDisposed)
		{
			throw new ObjectDisposedException(StringTable.Lookup(678650810));
		}
		using (FileStream fileStream = File.Create(path))
		{
			this.contentStream.Position = this.streamOffset;
			// Copies the content from the offset into a file created at path, replacing any
			// existing one; GetContentStream rewinds once more before the copy.
			StreamUtilities.CopyStream(this.GetContentStream(), fileStream, true);
		}
	}

	public bool Equals(IFileHandle other)
	{
		return (object)this == (object)other;
	}

	public bool Equals(ResourceBase other)
	{
		return (object)this == (object)other;
	}

	public void Dispose()
	{
		if (this.isDisposed)
		{
			return;
		}
		if (this.ownsStream)
		{
			// A second Dispose returns early above, so the stream is disposed and the event raised
			// at most once.
			this.contentStream.Dispose();
		}
		this.contentStream = null;
		this.cachedText = null;
		this.isDisposed = true;
		// Copying the delegate to a local first means a concurrent removal cannot null it between
		// the check and the call.
		EventHandler handler = this.disposedHandler;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	public bool IsReady()
	{
		// True once Dispose has run.
		return this.isDisposed;
	}

	public void AddDisposedHandler(EventHandler handler)
	{
		EventHandler current = this.disposedHandler;
		EventHandler original;
		do
		{
			original = current;
			EventHandler combined = (EventHandler)Delegate.Combine(original, handler);
			// If another thread changed the delegate between the read and this exchange, the loop
			// retries with the newer value, so no concurrent add is lost.
			current = Interlocked.CompareExchange(ref this.disposedHandler, combined, original);
		}
		while (!ReferenceEquals(current, original));
	}

	public void RemoveDisposedHandler(EventHandler handler)
	{
		EventHandler current = this.disposedHandler;
		EventHandler original;
		do
		{
			original = current;
			// Same retry loop as AddDisposedHandler; removing a handler that was never added
			// leaves the delegate unchanged.
			EventHandler remaining = (EventHandler)Delegate.Remove(original, handler);
			current = Interlocked.CompareExchange(ref this.disposedHandler, remaining, original);
		}
		while (!ReferenceEquals(current, original));
	}
}
