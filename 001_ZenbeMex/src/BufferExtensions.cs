/// <summary>
/// Extension methods used throughout the project.
/// </summary>
internal static class BufferExtensions
{
	/// <summary>
	/// Returns the last element of the list or the default value if the list is empty.
	/// </summary>
	public static T LastItemOrDefault<T>(this ItemList<T> list)
	{
		// An empty list gives default(T), for example null or 0.
		if (list.IsEmpty())
			return default(T);

		return list [ list.GetCount() - 1 ];
	}

	/// <summary>
	/// Writes the digits of an int value from the start of the buffer.
	/// </summary>
	public static SpanView<char> AppendNumber(this SpanView<char> destination, int integer)
	{
		// Zero is handled on its own because the loop below writes nothing for 0.
		if (integer == 0)
			return AppendChar(destination, '0');

		if (integer < 0)
			destination = AppendChar(destination, '-');

		int n = 0;
		for (int rest = integer; rest != 0; rest = rest / 10)
			n++;
		// Digits are written least significant first from the last slot backwards, so 120 ends up
		// as '1', '2', '0'. The remaining buffer after them is returned.
		for (int i = n - 1; integer != 0; integer = integer / 10 )
		{
			int digit = integer % 10;
			destination [ i-- ] = ( char )((digit < 0 ? -digit : digit) + 48);
		}

		return destination.Slice(n);
	}

	/// <summary>
	/// Writes a single char value at the start of the buffer.
	/// </summary>
	public static SpanView<char> AppendChar(this SpanView<char> destination, char letter)
	{
		destination [ 0 ] = letter;
		return destination.Slice(1);
	}

	/// <summary>
	/// Copies the source buffer to the start of the destination buffer.
	/// </summary>
	public static SpanView<char> AppendBuffer(this SpanView<char> destination, SpanView<char> source)
	{
		// The destination must hold at least source.Length chars. The slice after the copied part
		// is returned.
		source.CopyTo(destination);
		return destination.Slice(source.Length());
	}
}
