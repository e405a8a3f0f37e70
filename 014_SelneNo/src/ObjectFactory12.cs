/// <summary>
/// Returns a new AcdSeeDataBlock on every GetCodec call.
/// </summary>
[Tag]
internal sealed class ObjectFactory12 : ICodecProvider
{
    public ObjectContainer GetCodec()
    {
        return new AcdSeeDataBlock();
    }
}
