/// <summary>
/// Declares contracts and constant sets with no behaviour of their own: interfaces that
/// implementers fill in, two enums of fixed numeric codes, and a holder for two shared byte arrays.
/// Nothing here ties the types together or requires an order of calls; implementations decide how
/// data moves between the readers, document nodes and sinks.
/// </summary>
[StringValue]
internal interface DocumentNode
{
    string GetName();
    string GetDescription();
    string GetTitle();
    string GetAuthor();
    string GetVersion();
    string GetCopyright();
    string GetManufacturer();
    string GetModel();
    string GetProductName();
    string GetSerialNumber();
    string GetFileName();
    string GetFilePath();
    string GetMimeType();
    string GetEncoding();
    string GetLanguage();
    string GetCategory();
    string GetKeywords();
    string GetComment();
    string GetSource();
    string GetTarget();
    string GetSubject();
    string GetRegion();
    string GetKey();
    /// <summary>
    /// The label and value lookups take different key types, ParagraphProperty and TextProperty, so
    /// each lookup is reached only through its own property kind.
    /// </summary>
    string LookupLabel(ParagraphProperty property);
    string LookupValue(TextProperty property);
    /// <summary>
    /// The header, payload and trailer are three separate byte arrays, and the contract does not
    /// say whether an implementation returns a shared array or a copy.
    /// </summary>
    byte[] GetHeaderBytes();
    byte[] GetPayloadBytes();
    byte[] GetTrailerBytes();
}
/// <summary>
/// The codes are stored as int, so each one must fit in a signed 32-bit value.
/// </summary>
internal enum ColorantTags : int
{
    AtoB0Tag = 1093812784,
    AtoB1Tag = 1093812785,
    AtoB2Tag = 1093812786,
    /// <summary>
    /// BlueColorantTag and BlueMatrixColumnTag share one value, as do the Green and Red pairs, so
    /// either name compares equal to the other and Enum.ToString may return either name for that
    /// value.
    /// </summary>
    BlueColorantTag = 1649957210,
    BlueMatrixColumnTag = 1649957210,
    BlueTrcTag = 1649693251,
    BtoA0Tag = 1110589744,
    BtoA1Tag = 1110589745,
    BtoA2Tag = 1110589746,
    CalibrationDateTimeTag = 1667329140,
    CharTargetTag = 1952543335,
    ChromaticAdaptationTag = 1667785060,
    ChromaticityTag = 1667789421,
    ColorantOrderTag = 1668051567,
    ColorantTableTag = 1668051572,
    ColorantTableOutTag = 1668050804,
    ColorimetricIntentImageStateTag = 1667852659,
    CopyrightTag = 1668313716,
    CrdInfoTag = 1668441193,
    DataTag = 1684108385,
    DateTimeTag = 1685350765,
    DeviceMfgDescTag = 1684893284,
    DeviceModelDescTag = 1684890724,
    DeviceSettingsTag = 1684371059,
    DtoB0Tag = 1144144432,
    DtoB1Tag = 1144144433,
    DtoB2Tag = 1144144434,
    DtoB3Tag = 1144144435,
    BtoD0Tag = 1110590512,
    BtoD1Tag = 1110590513,
    BtoD2Tag = 1110590514,
    BtoD3Tag = 1110590515,
    GamutTag = 1734438260,
    GrayTrcTag = 1800688195,
    GreenColorantTag = 1733843290,
    GreenMatrixColumnTag = 1733843290,
    GreenTrcTag = 1733579331,
    LuminanceTag = 1819635049,
    MeasurementTag = 1835360627,
    MediaBlackPointTag = 1651208308,
    MediaWhitePointTag = 2004119668,
    NamedColor2Tag = 1852009522,
    OutputResponseTag = 1919251312,
    PerceptualRenderingIntentGamutTag = 1919510320,
    Preview0Tag = 1886545200,
    Preview1Tag = 1886545201,
    Preview2Tag = 1886545202,
    PrintConditionTag = 1886675822,
    ProfileDescriptionTag = 1684370275,
    ProfileSequenceDescTag = 1886610801,
    ProfileSequceIdTag = 1886611812,
    Ps2Crd0Tag = 1886610480,
    Ps2Crd1Tag = 1886610481,
    Ps2Crd2Tag = 1886610482,
    Ps2Crd3Tag = 1886610483,
    Ps2ZenratorTag = 1886597747,
    Ps2RenderingIntentTag = 1886597737,
    RedColorantTag = 1918392666,
    RedMatrixColumnTag = 1918392666,
    RedTrcTag = 1918128707,
    SaturationRenderingIntentGamutTag = 1919510322,
    ScreeningDescTag = 1935897188,
    ScreeningTag = 1935897198,
    TechnologyTag = 1952801640,
    UcrBgTag = 1650877472,
    ViewingCondDescTag = 1987405156,
    ViewingConditionsTag = 1986618743,
}
internal interface PluginBase
{
    void Refresh();
}
internal static class ByteTables
{
    /// <summary>
    /// Readonly fixes which array each field refers to, but callers can still change the elements
    /// inside it.
    /// </summary>
    public static readonly byte[] HeaderBytes;
    public static readonly byte[] TrailerBytes;
}
internal interface CurveSet
{
    ZenviNor.FileFormats.Collada.FileParser.Elements.Curves GetCurves();
    void SetCurves( ZenviNor.FileFormats.Collada.FileParser.Elements.Curves curves );
}
/// <summary>
/// Each member is a distinct power of two, so options combine with bitwise OR and are tested with
/// HasFlag or a mask.
/// </summary>
[System.FlagsAttribute]
internal enum StringFormatOptions : uint
{
    StringFormatDirectionRightToLeft = 1,
    StringFormatDirectionVertical = 2,
    StringFormatNoFitBlackBox = 4,
    StringFormatDisplayFormatControl = 32,
    StringFormatNoFontFallback = 1024,
    StringFormatMeasureTrailingSpaces = 2048,
    StringFormatNoWrap = 4096,
    StringFormatLineLimit = 8192,
    StringFormatNoClip = 16384,
    /// <summary>
    /// This is 2^31, which is above int.MaxValue, so the enum needs its uint base type to hold it.
    /// </summary>
    StringFormatBypassGdi = 2147483648,
}
internal interface StripDecompressor
{
    int GetIndex();
    ZenviNor.Point GetPoint();
    bool IsEndOfData();
    int GetLength();
    void SetIndex( int index );
    void CopyFrom( StripDecompressor source );
    void Skip( int count );
    void Move( int x, int y );
    /// <summary>
    /// Position is passed by ref, so an implementation can move the caller's cursor directly
    /// instead of returning a new position.
    /// </summary>
    void ReadBytes( System.Collections.Generic.IList<byte> buffer, int offset, int count, ref int position );
    void Decode( int count, ref int position );
}
internal interface SymbolTableGroup
{
    ZenviNor.FileFormats.Cad.CadTables.CadSymbolTableGroupCodes CadSymbolTableGroupCodes { get; set; }
}
internal interface IStreamReader2
{
    byte[] ReadByteArray( int count );
    void WriteByteArray( byte[] data );
    string BytesToText( byte[] data );
    int ReadInt32();
    ushort ReadUInt16();
    short ReadInt16();
    float ReadSingle();
    /// <summary>
    /// Count is the number of floats to read, not the number of bytes.
    /// </summary>
    float[] ReadSingleArray( int count );
    string ReadTextAt( int length );
    string ReadFixedString( int length );
    string ReadPaddedString( int length );
}
internal interface ChunkSink
{
    IResolver GetReference();
    void SetReference( IResolver reference );
    /// <summary>
    /// The out parameter must be assigned on every return, so callers should read name only when
    /// the method returns true.
    /// </summary>
    bool TryGetName( out string name );
}
