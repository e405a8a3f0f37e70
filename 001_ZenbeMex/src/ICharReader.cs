/// <summary>
/// Reads characters one at a time, with bool checks for more input and for a peek.
/// </summary>
internal interface ICharReader
{
    bool HasMore();

    char ReadChar();

    bool Peek();
}
