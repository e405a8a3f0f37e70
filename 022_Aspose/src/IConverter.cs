/// <summary>
/// Converter contract: Write accepts a T, and Parse builds a T from text.
/// </summary>
internal interface IConverter<T>
{
    void Write(T value);

    T Parse(string text);
}
