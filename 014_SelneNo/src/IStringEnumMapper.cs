/// <summary>
/// Converter between strings and struct type T through Encode, Decode, and a TryParse that returns
/// success as a bool.
/// </summary>
internal interface IStringEnumMapper<T> : IStringConverter where T : struct
{
	string Encode(T value);

	T Decode(string value);

	bool TryParse(string text, out T result);
}
