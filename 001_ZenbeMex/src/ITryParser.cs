/// <summary>
/// Tries to parse text into a string result and returns whether it succeeded.
/// </summary>
internal interface ITryParser
{
    bool TryParse(string text, out string result);
}
