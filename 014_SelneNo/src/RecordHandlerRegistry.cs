/// <summary>
/// On construction, registers itself in the registry under a decoded key. It then attaches ten
/// handlers under that same key, not in numeric order, and finally marks its entity type as
/// POLYLINE.
/// </summary>
[TagAttribute]
internal sealed class RecordHandlerRegistry : BoundedShape
{
    public RecordHandlerRegistry()
    {
        // Registration comes first, so the registry already holds this instance while its handlers
        // are still being attached.
        this.GetRegistry().Register(StringDecoder.DecodeString(312960945), this);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler0);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler9);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler2);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler5);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler1);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler3);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler4);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler6);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler7);
        this.AddHandler(StringDecoder.DecodeString(312960945), Handler8);
        this.SetEntityType(DxfEntityType.POLYLINE);
    }
}
