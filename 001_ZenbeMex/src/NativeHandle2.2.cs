/*
 * Wraps a native handle: ReadString queries a named value into a text buffer, and Open opens a
 * named child and wraps the returned handle.
 */
using System;
using System.Text;

internal sealed partial class NativeHandle2
{
  private IntPtr handle;

  internal NativeHandle2(IntPtr handle) => this.handle = handle;

  internal string ReadString(string name)
  {
    // Buffer capacity, passed by reference so the native call can report back a length.
    int length = 255;
    StringBuilder outName1 = new StringBuilder(length);
    int outIndex;
    NativeMethods2.QueryValue(this.handle, name, string.Empty, ushort.MaxValue, out outIndex, outName1, ref length);
    return outName1.ToString();
  }

  internal NativeHandle2 Open(string name)
  {
    IntPtr outKernel;
    NativeMethods2.OpenKey(this.handle, name, 0, 1U, out outKernel);
    // The output handle is wrapped as it is returned.
    return new NativeHandle2(outKernel);
  }
}
