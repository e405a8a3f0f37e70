internal sealed class BufferedPageSource : TokenScanner
{
    private readonly SizedFont _fontInfo;

    public BufferedPageSource(string attrName, SizedFont fontInfo) : base(attrName) { _fontInfo = fontInfo; }

    /// <summary>
    /// The size argument is ignored, so the same font file is returned for every size.
    /// </summary>
    protected override FontDescriptor2 GetRule(int size)
    {
        var result = this._fontInfo.GetFontFile();
        return result;
    }
}
