/*
 * P/Invoke bindings to libkms that map a buffer object, returning its address through MAP, and
 * unmap it again; both return an int status.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class KmsBufferObjectNative
{
    [DllImport("libkms", EntryPoint = "kms_bo_map", CallingConvention = CallingConvention.Cdecl)]
    public static extern int kms_bo_map(IntPtr pBO, out IntPtr MAP);

    [DllImport("libkms", EntryPoint = "kms_bo_unmap", CallingConvention = CallingConvention.Cdecl)]
    public static extern int kms_bo_unmap(IntPtr pBO);
}
