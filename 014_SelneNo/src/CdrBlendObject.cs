/// <summary>
/// Graphic object that carries an opaque serialized byte buffer payload.
/// </summary>
internal sealed class CdrBlendObject : SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject
{
    private ByteBufferHolder payload;

    [SerializedAttribute]
    public ByteBufferHolder Payload
    {
        get
        {
            return payload;
        }
        set
        {
            payload = value;
        }
    }
}
