internal sealed partial class AiImageLoader : Aspose.PSD.IImageLoader
{
    /// <summary>
    /// Set from the argument at the start of each Load call and then passed on to the document
    /// reader.
    /// </summary>
    Aspose.PSD.LoadOptions loadOptions;
    public AiImageLoader()
    {
    }
    static readonly System.Text.Encoding encoding = Initializer.wvg(StringTable.szd(1625579092));
    /// <summary>
    /// Holds seven markers, and the last four are the same entries as versionMarkers.
    /// </summary>
    static readonly string[] headerMarkers = new string[]{StringTable.szd(1625683761), StringTable.szd(1625683750), StringTable.szd(1625683723), StringTable.szd(1625683952), StringTable.szd(1625683951), StringTable.szd(1625683934), StringTable.szd(1625683917)};
    static readonly string[] versionMarkers = new string[]{StringTable.szd(1625683952), StringTable.szd(1625683951), StringTable.szd(1625683934), StringTable.szd(1625683917)};
    /// <summary>
    /// Detects the format version from the stream, then lets the object that anu.jys returns for
    /// that version read the document, and finally converts that document into the returned Image.
    /// </summary>
    public Aspose.PSD.Image Load(Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions loadOptions)
    {
        this.loadOptions = loadOptions;
        Aspose.PSD.FileFormats.Ai.AiFormatVersion version = this.lkt(stream, true);
        efw document = anu.jys(version).__na85f2216faa94d7532aa515a(stream, this.loadOptions, version);
        return this.lkt(document);
    }
}
