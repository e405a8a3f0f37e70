/// <summary>
/// Sealed subclass of CodecFactoryBase that declares no members of its own.
/// </summary>
internal sealed class CodecBase2 : CodecFactoryBase
{
}
