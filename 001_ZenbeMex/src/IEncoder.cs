/// <summary>
/// Encodes a span of one CodeRequest into another at an offset, with an int mode and a flush flag.
/// </summary>
internal interface IEncoder
{
    CodeResult Encode(CodeRequest source, int offset, int length, int mode, CodeRequest destination, int destinationOffset, bool flush);
}
