/// <summary>
/// String-to-string decoding through a single Decode method.
/// </summary>
internal interface ITextDecoder {
    string Decode(string text);
}
