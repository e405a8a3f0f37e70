/*
 * Abstract base for a source named by a string, optionally backed by a stream and load options,
 * that owns a resource of type T0. The stream constructor checks its arguments, records the stream
 * length with UsageTracker unless skipTracking is set, and rewinds the stream to position 0.
 * Dispose first calls the virtual ReleaseManagedState hook and then DisposeResources.
 * DisposeResources disposes the stream and, if it implements IDisposable, the resource, clears the
 * resource and sets a flag that makes later calls do nothing.
 */
using System;
using System.Diagnostics;
using System.IO;

#nullable disable
internal abstract class SourceBase<T0, T1> : IDisposable where T0 : class where T1 : LoadOptionsBase
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected readonly string guid;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal readonly string fileExtension;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected readonly Stream stream;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected readonly LoadOptionsBase owner;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal T0 resource;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool disposed;

  internal abstract int GetEntryCount();

  protected SourceBase(string guid)
  {
    if (guid == null)
      throw new ArgumentNullException(nameof (guid));
    this.guid = guid;
    // Path.GetExtension returns an empty string when the name has no extension.
    this.fileExtension = Path.GetExtension(guid);
  }

  protected SourceBase(string guid, T1 loadOptions)
    : this(guid)
  {
    this.owner = (LoadOptionsBase) loadOptions;
  }

  protected SourceBase(string guid, Stream stream, T1 loadOptions, bool skipTracking)
  {
    if (guid == null)
      throw new ArgumentNullException(nameof (guid));
    if (stream == null)
      throw new ArgumentNullException(nameof (stream));
    this.guid = guid;
    this.stream = stream;
    this.fileExtension = Path.GetExtension(guid);
    this.owner = (LoadOptionsBase) loadOptions;
    // Reading Length and setting Position both need a seekable stream, and standard streams throw
    // NotSupportedException otherwise.
    if (!skipTracking)
      UsageTracker.GetInstance().RecordDouble((double) this.stream.Length);
    this.stream.Position = 0L;
  }

  protected void DisposeResources(bool disposing)
  {
    if (this.disposed)
      return;
    if (disposing)
    {
      if (this.stream != null)
        this.stream.Dispose();
      if ((object) this.resource != null)
      {
        // Disposes the resource only if it implements IDisposable, but clears the reference in
        // every case.
        if ((object) this.resource is IDisposable disposable)
          disposable.Dispose();
        this.resource = default (T0);
      }
    }
    this.disposed = true;
  }

  public void Dispose()
  {
    this.ReleaseManagedState(true);
    this.DisposeResources(true);
    GC.SuppressFinalize((object) this);
  }

  /// <summary>
  /// Override point that runs before the stream and resource are released.
  /// </summary>
  protected virtual void ReleaseManagedState(bool disposing)
  {
  }
}
