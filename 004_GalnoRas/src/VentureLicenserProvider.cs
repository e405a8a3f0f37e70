/// <summary>
/// Provides lazily created licensers for the supported document formats.
/// </summary>
internal static class VentureLicenserProvider
{
    /// <summary>
    /// These private fields are assigned only by their matching getters below, so each one stays
    /// null until that getter is first called.
    /// </summary>
    private static ParameterHasher _threeDVentureLicenser;
    private static StringByteConverter _barCodeVentureLicenser;
    private static BytesHolder _cadVentureLicenser;
    private static SignatureIds _cellsVentureLicenser;
    private static TypeIdentifiers _diagramVentureLicenser;
    private static KeyProvider2 _emailVentureLicenser;
    private static PayloadHasher _imagingVentureLicenser;
    private static CachedDataComparer _noteVentureLicenser;
    private static EncoderText _pdfVentureLicenser;
    private static PsdLicenser _psdVentureLicenser;
    private static SlidesLicenser _slidesVentureLicenser;
    private static TypeLocator _svgVentureLicenser;
    private static TaskLicenser _taskVentureLicenser;
    private static RegistryKey _wordVentureLicenser;
    private static SampleWriter _zipVentureLicenser;

    /// <summary>
    /// On the first call the field is null, so a new instance is created, stored and returned by
    /// the same expression. The parenthesised assignment evaluates to the stored value. Later calls
    /// find the field set and return that stored instance without constructing another.
    /// </summary>
    public static ParameterHasher GetThreeDLicenser()
    {
        return _threeDVentureLicenser ?? (_threeDVentureLicenser = new ParameterHasher());
    }

    public static StringByteConverter GetBarCodeLicenser()
    {
        return _barCodeVentureLicenser ?? (_barCodeVentureLicenser = new StringByteConverter());
    }

    /// <summary>
    /// Creation waits until a caller asks for this format. A format whose getter is never called
    /// never allocates its instance.
    /// </summary>
    public static BytesHolder GetCadLicenser()
    {
        return _cadVentureLicenser ?? (_cadVentureLicenser = new BytesHolder());
    }

    public static SignatureIds GetCellsLicenser()
    {
        return _cellsVentureLicenser ?? (_cellsVentureLicenser = new SignatureIds());
    }

    public static TypeIdentifiers GetDiagramLicenser()
    {
        return _diagramVentureLicenser ?? (_diagramVentureLicenser = new TypeIdentifiers());
    }

    public static KeyProvider2 GetEmailLicenser()
    {
        return _emailVentureLicenser ?? (_emailVentureLicenser = new KeyProvider2());
    }

    public static PayloadHasher GetImagingLicenser()
    {
        return _imagingVentureLicenser ?? (_imagingVentureLicenser = new PayloadHasher());
    }

    public static CachedDataComparer GetNoteLicenser()
    {
        return _noteVentureLicenser ?? (_noteVentureLicenser = new CachedDataComparer());
    }

    /// <summary>
    /// The return type is the field's declared type, so callers get that exact type rather than a
    /// common base.
    /// </summary>
    public static EncoderText GetPdfLicenser()
    {
        return _pdfVentureLicenser ?? (_pdfVentureLicenser = new EncoderText());
    }

    public static PsdLicenser GetPsdLicenser()
    {
        return _psdVentureLicenser ?? (_psdVentureLicenser = new PsdLicenser());
    }

    public static SlidesLicenser GetSlidesLicenser()
    {
        return _slidesVentureLicenser ?? (_slidesVentureLicenser = new SlidesLicenser());
    }

    public static TypeLocator GetSvgLicenser()
    {
        return _svgVentureLicenser ?? (_svgVentureLicenser = new TypeLocator());
    }

    public static TaskLicenser GetTaskLicenser()
    {
        return _taskVentureLicenser ?? (_taskVentureLicenser = new TaskLicenser());
    }

    public static RegistryKey GetWordLicenser()
    {
        return _wordVentureLicenser ?? (_wordVentureLicenser = new RegistryKey());
    }

    public static SampleWriter GetZipLicenser()
    {
        // Because the objects live in static fields, every caller that reads a field after it is
        // set receives the same cached object.
        return _zipVentureLicenser ?? (_zipVentureLicenser = new SampleWriter());
    }
}
