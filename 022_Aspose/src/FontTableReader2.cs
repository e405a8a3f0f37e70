/// <summary>
/// Abstract base whose subclasses implement both Render overloads. Create passes construction for a
/// chunk type to ResourceHandlerFactory.CreateHandler and returns its result.
/// </summary>
internal abstract class FontTableReader2
{
    protected ChunkType2 source;
    protected uint tableOffset;

    public abstract void Render( BigEndianReader3 reader );

    protected abstract void Render();

    protected FontTableReader2()
    {
    }

    public static FontTableReader2 Create( ChunkType2 type )
    {
        return ResourceHandlerFactory.CreateHandler( type );
    }
}
