/// <summary>
/// Rents and returns char buffers through an optional pool. With no pool, each request allocates a
/// new array, and returns or exchanges never hand the old buffer back anywhere.
/// </summary>
internal static class CharBufferHelper
{
	public static char[] RentBuffer(ITextBuffer2 pool, int length)
	{
		if (pool == null)
		{
			return new char[length];
		}
		return pool.Rent(length);
	}

	public static void ReturnBuffer(ITextBuffer2 pool, char[] buffer)
	{
		if (pool != null)
		{
			pool.Return(buffer);
		}
	}

	public static char[] ExchangeBuffer(ITextBuffer2 pool, int length, char[] buffer)
	{
		if (pool == null)
		{
			return new char[length];
		}
		if (buffer != null)
		{
			pool.Return(buffer);
		}
		return pool.Rent(length);
	}
}
