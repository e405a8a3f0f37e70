/*
 * Wraps a native window handle with a lazily fetched, cached device context and an optional parent
 * wrapper. GetResolvedHandle obtains the context on first use. Disposal releases that context
 * against the stored handle and logs a failed release with the last Win32 error. Explicit disposal
 * also disposes the parent chain. Equality and hashing use only the raw handle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal sealed class WindowHandle : INativeHandleHolder, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private IntPtr handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private IntPtr deviceContext;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private WindowHandle parent;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool disposed;

  public WindowHandle()
  {
  }

  public WindowHandle(IntPtr handle, WindowHandle parent)
  {
    this.handle = handle;
    this.parent = parent;
  }

  public IntPtr GetHandle()
  {
    return this.handle;
  }

  public void SetHandle(IntPtr handle)
  {
    this.handle = handle;
  }

  public WindowHandle GetParent()
  {
    return this.parent;
  }

  public void SetParent(WindowHandle parent)
  {
    this.parent = parent;
  }

  public IntPtr GetResolvedHandle()
  {
    // Only the first call while the context is zero queries NativeMethods2.GetDC. Later calls
    // return the cached value, even after SetHandle changes the handle.
    if (this.deviceContext == IntPtr.Zero)
      this.deviceContext = NativeMethods2.GetDC(this.GetHandle());
    return this.deviceContext;
  }

  public IntPtr ReadHandle()
  {
    return this.GetHandle();
  }

  public void WriteHandle(IntPtr handle)
  {
    this.SetHandle(handle);
  }

  public override string ToString()
  {
    return string.Format(StringTable2.Lookup(-2077911743), (object) this.GetHandle(), (object) (this.GetParent() != null ? this.GetParent().ToString() : StringTable2.Lookup(-2076897377)));
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    if ((object) this.GetType() != (object) obj.GetType())
      return false;
    WindowHandle other = (WindowHandle) obj;
    if (other == null)
      return false;
    // Parent and device context are ignored, so wrappers with equal handles but different parents
    // are equal.
    return this.handle.Equals((object) other.handle);
  }

  public override int GetHashCode()
  {
    return this.handle.GetHashCode();
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize((object) this);
  }

  private void Dispose(bool disposing)
  {
    if (this.disposed)
      return;
    // Release uses the current handle, which SetHandle may have replaced since the context was
    // fetched.
    if (this.deviceContext != IntPtr.Zero && !NativeMethods2.ReleaseDC(this.handle, this.deviceContext))
      Logger.Log(StringTable2.Lookup(-2077911658), new object[2]
      {
        (object) this.deviceContext,
        (object) Marshal.GetLastWin32Error()
      });
    // The finalizer path skips the parent because finalization order between objects is not
    // guaranteed.
    if (disposing && this.parent != null)
      this.parent.Dispose();
    // Marks completion so later Dispose calls return at once.
    this.disposed = true;
  }

  ~WindowHandle()
  {
    this.Dispose(false);
  }
}
