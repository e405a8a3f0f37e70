/*
 * Keeps a growable byte buffer inside a SecureString, storing each byte as a character whose code
 * is the byte plus one. Write pads any gap with encoded zeros before placing the value, and
 * TryRead copies the string into unmanaged memory only for the duration of one read, then zeroes
 * and frees that copy.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

internal sealed class SecureStringBuffer : IByteBuffer, IDisposable
{
	private SecureString secureData = new SecureString();

    public int Length
    {
        get
        {
            return secureData.Length;
        }
    }

	public IByteBuffer CreateNew()
    {
        return new SecureStringBuffer();
    }

	/// <summary>
	/// Throws ArgumentOutOfRangeException for an index outside 0 to Length minus 1 instead of
	/// returning a status.
	/// </summary>
	public void TryRead(int index, out byte value)
	{
		if (index < 0 || index >= Length)
		{
			throw new ArgumentOutOfRangeException();
		}
		IntPtr intPtr = IntPtr.Zero;
		char character = '\0';
		try
		{
			intPtr = Marshal.SecureStringToGlobalAllocUnicode(secureData);
			// Each character occupies two bytes in the unmanaged copy, so character n starts at
			// byte offset n times 2.
			character = (char)Marshal.ReadInt16(intPtr, index * 2);
			value = Decode(character, index);
		}
		finally
		{
			MemoryBarrierHelper.ReadInto(ref character);
			if (intPtr != IntPtr.Zero)
			{
				// The copy is zeroed and freed in the finally block, so it is cleared even when
				// reading or decoding throws.
				Marshal.ZeroFreeGlobalAllocUnicode(intPtr);
			}
		}
	}

	/// <summary>
	/// Writing at an index below Length replaces that character; writing at Length appends; writing
	/// further out first appends encoded zeros. For example, writing at index 3 into an empty
	/// buffer stores zeros at 0, 1 and 2 and then the value at 3.
	/// </summary>
	public void Write(int index, ref byte value)
	{
		int position = secureData.Length;
		while (true)
		{
			if (position > index)
			{
				secureData.SetAt(index, Encode(value, index));
				return;
			}
			if (position == index)
			{
				secureData.AppendChar(Encode(value, position));
				return;
			}
			secureData.AppendChar(Encode((byte)0, position));
			position++;
		}
	}

	/// <summary>
	/// The index is ignored; byte 255 becomes character 256, and Decode turns 256 back into 255.
	/// </summary>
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
		secureData.Clear();
	}

	/// <summary>
	/// After Dispose the field is null, so the instance cannot be used further.
	/// </summary>
	public void Dispose()
	{
		secureData.Dispose();
		secureData = null;
	}
}
