/*
 * Turns a compare delegate and a status delegate into unmanaged function pointers, laid out in
 * sequence so the object can cross to native code as a two-pointer struct.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeCallbackPair
{
    internal readonly IntPtr FirstCallbackPointer;
    internal readonly IntPtr SecondCallbackPointer;

    public NativeCallbackPair(NativeCompareCallback compareCallback, StatusCallback statusCallback)
    {
        if (compareCallback == null || statusCallback == null)
        {
            throw new ArgumentNullException();
        }

        // These pointers stay valid only while the delegates live, and this class keeps no
        // reference to them, so callers must keep both delegates reachable.
        FirstCallbackPointer = Marshal.GetFunctionPointerForDelegate(compareCallback);
        SecondCallbackPointer = Marshal.GetFunctionPointerForDelegate(statusCallback);
    }
}
