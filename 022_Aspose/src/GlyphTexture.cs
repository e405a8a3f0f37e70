/// <summary>
/// Holds a byte source that is set only in OnLoad, which moves the reader to this block's offset,
/// takes a byte source from the codestream source and passes it the same offset. GetResult calls
/// EnsureLoaded before returning that field.
/// </summary>
internal sealed class GlyphTexture : LazyBlock
{
    private ByteSourceBase result;

    internal GlyphTexture(CodestreamSource source, uint first, uint second, uint third)
        : base(source, first, second, third)
    {
    }

    public static string GetClassName()
    {
        return StringTable.DecodeString(2109502738);
    }

    /// <summary>
    /// Возвращает загруженные данные.
    /// </summary>
    /// <returns>Загруженные данные.</returns>
    public ByteSourceBase GetResult()
    {
        EnsureLoaded();
        return this.result;
    }

    internal override void OnSave(BigEndianReader2 reader)
    {
        base.OnSave(reader);
    }

    internal override void OnLoad(BigEndianReader2 reader)
    {
        base.OnLoad(reader);
        reader.SetPosition(this.GetOffset());
        this.result = (ByteSourceBase)this.GetSource().jzj().lbd();
        this.result.aidw(this.GetOffset());
        this.GetSource().aupw().mhg(true);
    }
}
