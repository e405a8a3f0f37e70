/*
 * Native bindings to the udev_new and udev_destroy functions of libudev, using the C calling
 * convention. A handle from UdevNew is released by passing it to UdevDestroy.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class UdevNative
{
    [DllImport("libudev", EntryPoint = "udev_new", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr UdevNew();
    [DllImport("libudev", EntryPoint = "udev_destroy", CallingConvention = CallingConvention.Cdecl)]
    public static extern void UdevDestroy(IntPtr udev);

    public UdevNative()
    {
    }
}
