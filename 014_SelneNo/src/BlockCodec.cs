/// <summary>
/// Abstract base for codecs obtained from a HeaderMagic through ContainerFormatFactory; subclasses
/// implement Render over a BigEndianReader2, and Reset.
/// </summary>
internal abstract class BlockCodec
{
    #region [Protected Fields]

    protected HeaderMagic Source;

    protected uint Depth;

    #endregion

    public static BlockCodec Create(HeaderMagic image)
    {
        return ContainerFormatFactory.CreateFormat(image);
    }    

    public abstract void Render(BigEndianReader2 analyzer);

    protected abstract void Reset();
}
