/*
 * Gets and returns char arrays through an optional IArrayProvider, allocating a fresh array of the
 * requested length whenever the provider is null.
 */
using System.Runtime.CompilerServices;
using System.Security;

[ByteValue((byte)2)]
[DataTag((byte)0)]
internal static class CharBufferHelper
{
	[ByteValue((byte)1)]
	public static char[] ReadChars([DataTag((byte)2)] IArrayProvider<char> provider, int length)
	{
		if (provider == null)
		{
			return new char[length];
		}
		return provider.GetArray(length);
	}

	public static void WriteChars(IArrayProvider<char> provider, char[] buffer)
	{
		if (provider != null)
		{
			provider.SetArray(buffer);
		}
	}

	[return: DataTag((byte)1)]
	public static char[] ExchangeChars(IArrayProvider<char> provider, int length, char[] buffer)
	{
		if (provider == null)
		{
			return new char[length];
		}
		// A null buffer is not handed back to the provider; only the new array is requested.
		if (buffer != null)
		{
			provider.SetArray(buffer);
		}
		return provider.GetArray(length);
	}
}
