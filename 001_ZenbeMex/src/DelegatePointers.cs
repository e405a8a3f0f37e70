/*
 * Turns a metrics callback and a progress callback into native function pointers. Sequential
 * layout keeps the two pointer fields in declaration order for native code.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds native function pointers for two callback delegates.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal sealed class DelegatePointers
{
    internal readonly IntPtr FirstPointer;
    internal readonly IntPtr SecondPointer;

    public DelegatePointers(MetricsCallback metricsCallback, ProgressCallback progressCallback)
    {
        // Both callbacks are required, and a null one throws before either pointer is obtained.
        if (metricsCallback == null || progressCallback == null)
            throw new ArgumentNullException();

        FirstPointer = Marshal.GetFunctionPointerForDelegate(metricsCallback);
        SecondPointer = Marshal.GetFunctionPointerForDelegate(progressCallback);
    }
}
