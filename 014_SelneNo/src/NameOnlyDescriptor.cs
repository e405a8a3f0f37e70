/// <summary>
/// Bundle subclass whose single override returns a fixed decoded string.
/// </summary>
internal sealed class NameOnlyDescriptor : Bundle
{
    internal override string __nd0c16804cceaaf90fd091a74()      => StringDecoder.DecodeString(312506468);
}
