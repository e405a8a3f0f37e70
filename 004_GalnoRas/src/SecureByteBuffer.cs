/*
 * A growable byte array kept inside a SecureString, one character per byte. Each byte is stored as
 * its value plus one and read back by subtracting one. Reads copy the string to unmanaged memory
 * and wipe that memory afterwards. Dispose releases the string and sets it to null, so the
 * instance must not be used after that.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal sealed class SecureByteBuffer : IDisposableAlt, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SecureString secureString = new SecureString();

    [System.Runtime.CompilerServices.SpecialName]
    public int Count()
    {
        return secureString.Length;
    }

    public IDisposableAlt CreateNew()
    {
        return new SecureByteBuffer();
    }

    public void ReadByteAt(int index, out byte value)
    {
        if (index < 0 || index >= Count())
        {
            throw new ArgumentOutOfRangeException();
        }
        IntPtr buffer = IntPtr.Zero;
        char character = '\0';
        try
        {
            buffer = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            // Each UTF-16 character takes two bytes, so element index sits at byte offset index *
            // 2. Byte 0 is stored as char 1 and decodes back to 0.
            character = (char)Marshal.ReadInt16(buffer, index * 2);
            value = Decode(character, index);
        }
        finally
        {
            Memory.rhf(ref character);
            if (buffer != IntPtr.Zero)
            {
                Marshal.ZeroFreeGlobalAllocUnicode(buffer);
            }
        }
    }

    public void SetByteAt(int index, ref byte value)
    {
        int length = secureString.Length;
        // Writing past the end fills the gap with encoded zeros. With length 2 and index 5, zeros
        // are appended at 2, 3 and 4, then the value is appended at 5.
        for (; length < index; length++)
        {
            secureString.AppendChar(Encode((byte)0, length));
        }
        if (length > index)
        {
            secureString.SetAt(index, Encode(value, index));
        }
        else
        {
            secureString.AppendChar(Encode(value, length));
        }
    }

    private static char Encode(byte value, int index)
    {
        return (char)(value + 1);
    }

    private static byte Decode(char value, int index)
    {
        return (byte)(value - 1);
    }

    public void Clear()
    {
        secureString.Clear();
    }

    public void Dispose()
    {
        secureString.Dispose();
        secureString = null;
    }
}
