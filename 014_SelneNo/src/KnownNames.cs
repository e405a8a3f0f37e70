/// <summary>
/// Holds a one-element name array, filled once from StringDecoder when the type initializes.
/// </summary>
internal static class KnownNames
{
    internal static readonly string[] Names = new string[] { StringDecoder.DecodeString(312996621) };
}
