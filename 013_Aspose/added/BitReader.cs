/// <summary>
/// Base of the decoders that read pixels packed at a number of bits each.
/// </summary>
internal abstract class BitReader
{
}
