/*
 * Copies the raw bytes of a struct into a byte array at a given offset, after checking that the
 * whole struct fits.
 */
using System;
using System.Runtime.CompilerServices;

static class ByteWriter
{
    public static unsafe void WriteStruct<T>(byte[] buffer, int offset, T value) where T : struct
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922972198));
        }
        // The last valid start is Length minus the struct size. For example, a 10-byte buffer and
        // a 4-byte struct allow offsets 0 through 6.
        if (offset < 0 || offset > buffer.Length - Unsafe.SizeOf<T>())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922972241));
        }
        fixed (byte* target = &buffer[offset])
        {
            Unsafe.Write(target, value);
        }
    }
}
