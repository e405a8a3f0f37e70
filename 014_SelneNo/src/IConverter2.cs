/// <summary>
/// Converts one StreamSource3 input into a FontFile in a single call.
/// </summary>
internal interface IConverter2
{
    FontFile Convert(StreamSource3 source);
}
