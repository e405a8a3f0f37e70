/// <summary>
/// Primitive-typed wrapper over a StreamIndexReader; its static constructor runs
/// Initializer.Initialize before first use.
/// </summary>
internal sealed class PrimitiveAdapter : PrimitiveBase
{

    static PrimitiveAdapter()
    {
        Initializer.Initialize();
    }
    internal PrimitiveAdapter(StreamIndexReader reader) : base(TypeCode2.Primitive, reader)
    {
    }
}
