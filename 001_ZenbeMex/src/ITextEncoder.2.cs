/// <summary>
/// String-to-string encoding through a single Encode method.
/// </summary>
internal interface ITextEncoder {
    string Encode(string text);
}
