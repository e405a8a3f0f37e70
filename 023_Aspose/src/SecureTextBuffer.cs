/*
 * Keeps bytes in a SecureString, one char per byte shifted up by one; FillTo writes a byte at an
 * index, growing the string as needed.
 */
using System;
using System.Security;

internal sealed class SecureTextBuffer : L, IDisposable
{
	private SecureString secureText = new SecureString();

	public int Length
	{
		get
		{
			return secureText.Length;
		}
	}

	public L CreateNew()
	{
		return new SecureTextBuffer();
	}

	/// <summary>
	/// With length 2 and index 4, encoded zeros go to positions 2 and 3, then the value goes to
	/// position 4.
	/// </summary>
	public void FillTo(int index, ref byte value)
	{
		int num = secureText.Length;
		while (true)
		{
			if (num > index)
			{
				secureText.SetAt(index, Encode(value, index));
				return;
			}
			if (num == index)
			{
				secureText.AppendChar(Encode(value, num));
				return;
			}
			secureText.AppendChar(Encode((byte)0, num));
			num++;
		}
	}

	private static char Encode(byte value, int position)
	{
		return (char)(value + 1);
	}

	private static byte Decode(char value, int position)
	{
		return (byte)(value - 1);
	}

	public void Clear()
	{
		secureText.Clear();
	}

	public void Dispose()
	{
		secureText.Dispose();
		secureText = null;
	}
}
