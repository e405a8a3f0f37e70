using System;
using System.IO;
using GalnoRas.Viewer;

/// <summary>
/// Font resource whose data starts at offset within stream. Two resources are equal only when they
/// are the same instance.
/// </summary>
internal abstract class FontResourceBase2 : IResourceHandle, IAuxDisposable, IDisposable, IEquatable<IResourceHandle>, IEquatable<FontResourceBase2>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected string name;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected long offset;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Stream stream;
	/// <summary>
	/// Cached font data content.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected string cachedContent;
	/// <summary>
	/// A value representing whether the resource has been disposed.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool disposed;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected readonly bool openWrite;
	/// <summary>
	/// Fired when the object is disposed.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private EventHandler disposedHandler;

	public abstract FontFormat GetFileInfo();

	protected
		FontResourceBase2(
			bool openWrite)
	{
		// openWrite decides whether Dispose also disposes the stream.
		this.openWrite = openWrite;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string ResourceName()
	{
		return name;
	}

	/// <summary>
	/// Gets the file name including its extension.
	/// </summary>
	/// <value>The file name including its extension.</value>
	[System.Runtime.CompilerServices.SpecialName]
	public string FullFileName()
	{
		FontFormat format = GetFileInfo();
		return name + "." + format.FileExtension;
	}

	IFormatDescriptor IResourceHandle.
		GetFormat()
	{
		return (IFormatDescriptor)GetFileInfo();
	}

	/// <summary>
	/// Gets the data stream of the font file.
	/// </summary>
	/// <value>The stream.</value>
	public Stream GetDataStream()
	{
		// Dispose sets the stream to null, so every accessor checks disposed first.
		if (disposed)
		{
			throw new ObjectDisposedException("FontResourceBase");
		}
		// Other members move the position, so every read starts by seeking back to offset.
		stream.Position = offset;
		return stream;
	}

	public string
		GetTextualContent()
	{
		if (disposed)
		{
			throw new ObjectDisposedException("FontResourceBase");
		}
		// The Base64 text is computed once and kept until Dispose.
		if (cachedContent != null)
		{
			return cachedContent;
		}
		stream.Position = offset;
		cachedContent = Base64DataUri.EncodeStreamToBase64(stream, true);
		// Restores the position so the next reader finds the stream at the font start.
		stream.Position = offset;
		return cachedContent;
	}

	/// <summary>
	/// Saves the font data stream to specified file path on the file system.
	/// </summary>
	/// <param name="fontFullPath">Full path of file to save.</param>
	public void
		Save3(
			string fontFullPath)
	{
		if (disposed)
		{
			throw new ObjectDisposedException("FontResourceBase");
		}
		// File.Create overwrites an existing file at this path.
		using (FileStream fileStream = File.Create(fontFullPath))
		{
			stream.Position = offset;
			Stream source = GetDataStream();
			StreamGuard.CopyStream(source, fileStream, true);
		}
	}

	/// <summary>
	/// Determines whether the specified <see cref="IResourceHandle" /> is equal to the current <see cref="IResourceHandle" />.
	/// </summary>
	/// <param name="other">The <see cref="IResourceHandle" /> to compare with the current <see cref="IResourceHandle" />.</param>
	/// <returns>True if the specified <see cref="IResourceHandle" /> is equal to the current <see cref="IResourceHandle" />; otherwise, false.</returns>
	public bool
		Equals(
			IResourceHandle other)
	{
		// Reference equality: handles are equal only when they are the same instance.
		return (object)this == (object)other;
	}

	/// <summary>Determines whether the specified object is equal to the current object.</summary>
	/// <param name="other">The other.</param>
	public bool
		Equals(
			FontResourceBase2 other)
	{
		return (object)this == (object)other;
	}

	/// <summary>
	/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
	/// </summary>
	public void
		Dispose()
	{
		// Repeat calls do nothing, so the Disposed handlers run at most once.
		if (disposed)
		{
			return;
		}
		// The stream is disposed only when openWrite is set; otherwise this instance just drops
		// its reference.
		if (openWrite)
		{
			stream.Dispose();
		}
		stream = null;
		cachedContent = null;
		disposed = true;
		// The handler is copied first so the null check and the call use the same delegate.
		EventHandler handler = disposedHandler;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is disposed.
	/// </summary>
	/// <value>
	/// A value representing whether the resource has been disposed.
	/// </value>
	public bool IsDisposed
	{
		get
		{
			return disposed;
		}
	}

	/// <summary>
	/// Occurs when the object is disposed.
	/// </summary>
	public event EventHandler Disposed
	{
		add
		{
			// Lock-free add: retry the compare-exchange until no other thread has changed the
			// handler list in between.
			EventHandler current;
			EventHandler previous = disposedHandler;
			do
			{
				current = previous;
				EventHandler value2 = (EventHandler)Delegate.Combine(current, value);
				previous = System.Threading.Interlocked.CompareExchange(ref disposedHandler, value2, current);
			}
			while ((object)previous != current);
		}
		remove
		{
			// Lock-free remove, retried the same way as add until the exchange succeeds.
			EventHandler current;
			EventHandler previous = disposedHandler;
			do
			{
				current = previous;
				EventHandler value2 = (EventHandler)Delegate.Remove(current, value);
				previous = System.Threading.Interlocked.CompareExchange(ref disposedHandler, value2, current);
			}
			while ((object)previous != current);
		}
	}
}
