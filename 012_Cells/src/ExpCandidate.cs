/*
 * Stores a growable byte buffer inside a SecureString, one char per byte, shifting each byte up by
 * one on write and down by one on read. Reads copy the string to unmanaged memory just long enough
 * to fetch one char, then zero and free that memory. Writes past the end pad the gap with encoded
 * zeros.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security;

internal sealed class ExpCandidate : IByteBuffer, IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SecureString _secureString = new SecureString();

    public ExpCandidate()
    {
    }

    [SpecialName]
    public int Length()
    {
        return _secureString.Length;
    }

    /// <summary>
    /// The new instance's own empty SecureString is disposed before it is replaced by a copy of
    /// this one.
    /// </summary>
    public IByteBuffer Copy()
    {
        ExpCandidate copy = new ExpCandidate();
        copy._secureString.Dispose();
        copy._secureString = _secureString.Copy();
        return copy;
    }

    public void GetCharAt(int index, out byte value)
    {
        if (index < 0 || index >= Length())
        {
            throw new ArgumentOutOfRangeException();
        }
        IntPtr intPtr = IntPtr.Zero;
        char c = '\0';
        try
        {
            intPtr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(_secureString);
            // UTF-16 chars take two bytes each, so the char at index sits at offset index*2.
            c = (char)System.Runtime.InteropServices.Marshal.ReadInt16(intPtr, index * 2);
            value = Decode(c, index);
        }
        finally
        {
            VolatileCopier.CopyValue(ref c);
            if (intPtr != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(intPtr);
            }
        }
    }

    /// <summary>
    /// Writing past the end pads with encoded zeros: with length 2 and index 4, zeros go to
    /// positions 2 and 3 and the value lands at 4, leaving length 5.
    /// </summary>
    public void SetCharAt(int index, ref byte value)
    {
        int length = _secureString.Length;
        while (true)
        {
            if (length > index)
            {
                _secureString.SetAt(index, Encode(value, index));
                return;
            }
            if (length == index)
            {
                _secureString.AppendChar(Encode(value, length));
                return;
            }
            _secureString.AppendChar(Encode(0, length));
            length++;
        }
    }

    /// <summary>
    /// Byte 0 becomes U+0001 and byte 255 becomes U+0100; Decode subtracts one to get the byte
    /// back.
    /// </summary>
    private static char Encode(byte value, int index)
    {
        ushort num = (ushort)(value + 1);
        return (char)num;
    }

    private static byte Decode(char value, int index)
    {
        return (byte)(value - '\u0001');
    }

    public void Clear()
    {
        _secureString.Clear();
    }

    public void Dispose()
    {
        _secureString.Dispose();
        _secureString = null;
    }
}
