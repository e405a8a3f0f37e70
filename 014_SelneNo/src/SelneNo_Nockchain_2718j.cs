/*
 * Groups several unrelated internal types. RawImageMetadata2 is a JSON-serializable bag of
 * raw-image calibration values, and ImageFileHeader, IntHolder2 and ContextHolder8 are plain value
 * holders. EldeTixLoader keeps a registry of formats to types and builds a reader by file
 * extension. EmfSetPixelVRecordHandler reads and writes one EMF record as a point followed by a
 * color. DrawingObjectCollection and ComplementRegionAction specialise their base classes.
 * BorderImageStyle2 splits a border-image shorthand into five per-part token lists and hands each
 * one to its base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// With MemberSerialization.OptIn, Json.NET serializes only members marked [JsonProperty]. The
/// unmarked asShotWbApplied field is still saved, through the AsShotWbApplied property at the end
/// of the class.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RawImageMetadata2
{
    /// <summary>
    /// The initial length, 65536, equals the count of distinct ushort values (0 to 65535). SetCurve
    /// can swap in an array of any length.
    /// </summary>
    [JsonProperty] private ushort[] curve = new ushort[65536];
    [JsonProperty] private uint[] cblack = new uint[4102];
    [JsonProperty] private uint black;
    [JsonProperty] private uint dataMaximum;
    [JsonProperty] private uint maximum;
    [JsonProperty] private ushort[,] white = new ushort[8, 8];
    [JsonProperty] private float[] cameraMultiplier = new float[4];
    [JsonProperty] private float[] preMul = new float[4];
    /// <summary>
    /// camerMatrix and rgbCam are 3×4, while cameraPELVILIA has the transposed 4×3 shape. Code that
    /// reads these arrays must index them to match.
    /// </summary>
    [JsonProperty] private float[,] camerMatrix = new float[3, 4];
    [JsonProperty] private float[,] rgbCam = new float[3, 4];
    [JsonProperty] private float[,] cameraPELVILIA = new float[4, 3];
    [JsonProperty] private ScanSettings phaseOneData;
    [JsonProperty] private float flashUsed;
    [JsonProperty] private float canonEv;
    [JsonProperty] private char[] model2 = new char[64];
    /// <summary>
    /// profile and profileLength are set through separate setters. This class never derives either
    /// one from the other.
    /// </summary>
    [JsonProperty] private byte[] profile;
    [JsonProperty] private uint profileLength;
    /// <summary>
    /// This field has no [JsonProperty] of its own. It is serialized only through the
    /// AsShotWbApplied property.
    /// </summary>
    private int asShotWbApplied;
    [JsonProperty] private uint[] blackStat = new uint[8];
    /// <summary>
    /// The constructor fills both slots, so the entries start out non-null.
    /// </summary>
    [JsonProperty] private DngColorProfile[] dngColor = new DngColorProfile[2];
    [JsonProperty] private CanonColorData canonMakernotes;
    [JsonProperty] private float baselineExposure;
    [JsonProperty] private int[] olympusSensorCalibration = new int[2];
    [JsonProperty] private float fujiExpoMidPointShift;
    [JsonProperty] private int digitalBackColor;

    /// <summary>
    /// Json.NET and ordinary callers both use this parameterless constructor. Field initializers
    /// have already allocated every array at its default size, and the loop then fills each
    /// dngColor slot with a fresh DngColorProfile.
    /// </summary>
    [JsonConstructor]
    public RawImageMetadata2()
    {
        for (int i = 0; i < dngColor.Length; i++)
        {
            dngColor[i] = new DngColorProfile();
        }
    }

    /// <summary>
    /// Each array getter returns the stored reference, not a copy. Writing into the returned array
    /// changes this object's state directly.
    /// </summary>
    public ushort[] GetCurve()
    {
        return curve;
    }

    /// <summary>
    /// Each setter stores the given reference as-is, with no null or length check. Later readers
    /// see whatever size the caller supplied.
    /// </summary>
    public void SetCurve(ushort[] value)
    {
        curve = value;
    }

    public uint[] GetChannelBlackLevels()
    {
        return cblack;
    }

    public void SetChannelBlackLevels(uint[] value)
    {
        cblack = value;
    }

    public uint GetBlackLevel()
    {
        return black;
    }

    public void SetBlackLevel(uint value)
    {
        black = value;
    }

    public uint GetDataMaximum()
    {
        return dataMaximum;
    }

    public void SetDataMaximum(uint value)
    {
        dataMaximum = value;
    }

    public uint GetMaximum()
    {
        return maximum;
    }

    public void SetMaximum(uint value)
    {
        maximum = value;
    }

    public ushort[,] GetWhiteLevels()
    {
        return white;
    }

    public void SetWhiteLevels(ushort[,] value)
    {
        white = value;
    }

    public float[] GetCameraMultiplier()
    {
        return cameraMultiplier;
    }

    public void SetCameraMultiplier(float[] value)
    {
        cameraMultiplier = value;
    }

    public float[] GetPreMultipliers()
    {
        return preMul;
    }

    public void SetPreMultipliers(float[] value)
    {
        preMul = value;
    }

    public float[,] GetCameraMatrix()
    {
        return camerMatrix;
    }

    public void SetCameraMatrix(float[,] value)
    {
        camerMatrix = value;
    }

    public float[,] GetRgbCameraMatrix()
    {
        return rgbCam;
    }

    public void SetRgbCameraMatrix(float[,] value)
    {
        rgbCam = value;
    }

    public float[,] GetCameraPelviliaMatrix()
    {
        return cameraPELVILIA;
    }

    public void SetCameraPelviliaMatrix(float[,] value)
    {
        cameraPELVILIA = value;
    }

    public ScanSettings GetPhaseOneData()
    {
        return phaseOneData;
    }

    public void SetPhaseOneData(ScanSettings value)
    {
        phaseOneData = value;
    }

    public float GetFlashUsed()
    {
        return flashUsed;
    }

    public void SetFlashUsed(float value)
    {
        flashUsed = value;
    }

    public float GetCanonEv()
    {
        return canonEv;
    }

    public void SetCanonEv(float value)
    {
        canonEv = value;
    }

    public char[] GetCameraModel()
    {
        return model2;
    }

    public void SetCameraModel(char[] value)
    {
        model2 = value;
    }

    public byte[] GetProfile()
    {
        return profile;
    }

    public void SetProfile(byte[] value)
    {
        profile = value;
    }

    public uint GetProfileLength()
    {
        return profileLength;
    }

    public void SetProfileLength(uint value)
    {
        profileLength = value;
    }

    public uint[] GetBlackStatistics()
    {
        return blackStat;
    }

    public void SetBlackStatistics(uint[] value)
    {
        blackStat = value;
    }

    public DngColorProfile[] GetDngColorProfiles()
    {
        return dngColor;
    }

    public void SetDngColorProfiles(DngColorProfile[] value)
    {
        dngColor = value;
    }

    public CanonColorData GetCanonMakernotes()
    {
        return canonMakernotes;
    }

    public void SetCanonMakernotes(CanonColorData value)
    {
        canonMakernotes = value;
    }

    public float GetBaselineExposure()
    {
        return baselineExposure;
    }

    public void SetBaselineExposure(float value)
    {
        baselineExposure = value;
    }

    public int[] GetOlympusSensorCalibration()
    {
        return olympusSensorCalibration;
    }

    public void SetOlympusSensorCalibration(int[] value)
    {
        olympusSensorCalibration = value;
    }

    public float GetFujiExpoMidPointShift()
    {
        return fujiExpoMidPointShift;
    }

    public void SetFujiExpoMidPointShift(float value)
    {
        fujiExpoMidPointShift = value;
    }

    public int GetDigitalBackColor()
    {
        return digitalBackColor;
    }

    public void SetDigitalBackColor(int value)
    {
        digitalBackColor = value;
    }

    /// <summary>
    /// This is the only member exposed as a property instead of a Get/Set pair. Its [JsonProperty]
    /// attribute is what brings asShotWbApplied into the JSON.
    /// </summary>
    [JsonProperty]
    public int AsShotWbApplied
    {
        get { return asShotWbApplied; }
        set { asShotWbApplied = value; }
    }
}

internal sealed class EmfSetPixelVRecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Wraps the generic record in an EmfSetPixelV and reads the pixel point and then the color
    /// from the stream. It hands the typed record back through the ref parameter and always reports
    /// success. The header argument is not used.
    /// </summary>
    public override bool ReadRecord(
        ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record,
        BinaryReader reader,
        ReadContext header)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetPixelV emfSetPixelV = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetPixelV(record);
        emfSetPixelV.Pixel = PointSerializer.ReadPoint(reader);
        emfSetPixelV.Argb32Color = ColorIO.ReadColor(reader);
        record = emfSetPixelV;
        return true;
    }

    /// <summary>
    /// Writes the point first and then the color, the same order ReadRecord reads them, so a record
    /// read and written back keeps its byte layout.
    /// </summary>
    public override void WriteRecord(
        SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record,
        BinaryWriter writer,
        ConfigHolder context)
    {
        // If record is any other type, the as-cast gives null and the property access below throws
        // NullReferenceException.
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetPixelV emfSetPixelV =
            record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetPixelV;
        PointSerializer.WritePoint(writer, emfSetPixelV.Pixel);
        ColorIO.WriteColor(writer, emfSetPixelV.Argb32Color);
    }
}

/// <summary>
/// A plain holder for fourteen header values. The constructor takes them in field order. The
/// checksum is stored as given and is not computed from the other fields.
/// </summary>
internal sealed class ImageFileHeader
{
    uint signature;
    ushort majorVersion;
    ushort minorVersion;
    byte flag1;
    byte flag2;
    byte flag3;
    byte flag4;
    byte flag5;
    byte flag6;
    byte flag7;
    byte flag8;
    string title;
    string author;
    ushort checksum;

    public ImageFileHeader(uint signature, ushort majorVersion, ushort minorVersion, byte flag1, byte flag2, byte flag3, byte flag4, byte flag5, byte flag6, byte flag7, byte flag8, string title, string author, ushort checksum)
    {
        this.signature = signature;
        this.majorVersion = majorVersion;
        this.minorVersion = minorVersion;
        this.flag1 = flag1;
        this.flag2 = flag2;
        this.flag3 = flag3;
        this.flag4 = flag4;
        this.flag5 = flag5;
        this.flag6 = flag6;
        this.flag7 = flag7;
        this.flag8 = flag8;
        this.title = title;
        this.author = author;
        this.checksum = checksum;
    }

    public uint GetSignature()
    {
        return signature;
    }

    public void SetSignature(uint value)
    {
        signature = value;
    }

    public ushort GetMajorVersion()
    {
        return majorVersion;
    }

    public void SetMajorVersion(ushort value)
    {
        majorVersion = value;
    }

    public ushort GetMinorVersion()
    {
        return minorVersion;
    }

    public void SetMinorVersion(ushort value)
    {
        minorVersion = value;
    }

    public byte GetFlag1()
    {
        return flag1;
    }

    public void SetFlag1(byte value)
    {
        flag1 = value;
    }

    public byte GetFlag2()
    {
        return flag2;
    }

    public void SetFlag2(byte value)
    {
        flag2 = value;
    }

    public byte GetFlag3()
    {
        return flag3;
    }

    public void SetFlag3(byte value)
    {
        flag3 = value;
    }

    public byte GetFlag4()
    {
        return flag4;
    }

    public void SetFlag4(byte value)
    {
        flag4 = value;
    }

    public byte GetFlag5()
    {
        return flag5;
    }

    public void SetFlag5(byte value)
    {
        flag5 = value;
    }

    public byte GetFlag6()
    {
        return flag6;
    }

    public void SetFlag6(byte value)
    {
        flag6 = value;
    }

    public byte GetFlag7()
    {
        return flag7;
    }

    public void SetFlag7(byte value)
    {
        flag7 = value;
    }

    public byte GetFlag8()
    {
        return flag8;
    }

    public void SetFlag8(byte value)
    {
        flag8 = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetAuthor()
    {
        return author;
    }

    public void SetAuthor(string value)
    {
        author = value;
    }

    public ushort GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(ushort value)
    {
        checksum = value;
    }
}

[Tag]
internal static class EldeTixLoader
{
    /// <summary>
    /// Maps each CadFormat to the Type that LoadEldeTix instantiates. Entries come only from
    /// RegisterImporter.
    /// </summary>
    private static Dictionary<CadFormat, Type> imageTypes;

    /// <summary>
    /// The dictionary is created before InvokeInitializer runs. Any RegisterImporter call made
    /// during that initializer therefore finds a ready dictionary.
    /// </summary>
    static EldeTixLoader()
    {
        imageTypes = new Dictionary<CadFormat, Type>();
        ReflectiveLoader.InvokeInitializer(ProviderKind.Writers);
    }

    /// <summary>
    /// The stream must be a StreamWrapper, or an explicit NullReferenceException is thrown. The
    /// format is judged from the inner FileStream's name when there is one, otherwise from
    /// filePath. Dxf is built with (stream, codecs, options) and Dwg with (stream, container,
    /// codecs); Activator.CreateInstance picks the constructor matching those arguments. An
    /// unregistered format makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public static IRunnable LoadEldeTix(Stream stream, StreamContainer container, EldeTix codecs, CodePage options, string filePath)
    {
        var wrapper = stream as StreamWrapper;
        if (wrapper == null) throw new NullReferenceException();

        CadFormat formatType = GetFormatType(wrapper.GetInnerStream() is FileStream ? (wrapper.GetInnerStream() as FileStream).Name : filePath);

        // GetFormatType returns only Dwg or Dxf, so the null branch is never reached from here.
        return !Equals(formatType, CadFormat.Dxf)
            ? (Equals(formatType, CadFormat.Dwg) ? (IRunnable)Activator.CreateInstance(imageTypes[CadFormat.Dwg], stream, container, codecs) : null)
            : (IRunnable)Activator.CreateInstance(imageTypes[CadFormat.Dxf], stream, codecs, options);
    }

    /// <summary>
    /// Path.GetExtension keeps the leading dot and returns null for a null path, which the ?? turns
    /// into an empty string. For example, "plan.BMPF" gives ".BMPF", lowercased to ".bmpf", which
    /// maps to Dwg. "plan.txt" and names with no extension map to Dxf.
    /// </summary>
    private static CadFormat GetFormatType(string filePath)
    {
        var extension = Path.GetExtension(filePath) ?? "";

        return extension.ToLowerInvariant() == ".bmpf" ? CadFormat.Dwg : CadFormat.Dxf;
    }

    /// <summary>
    /// The format name is parsed case-insensitively. An unknown name makes Enum.Parse throw
    /// ArgumentException. Registering the same format twice makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    public static void RegisterImporter(Type imageType, string format)
    {
        imageTypes.Add((CadFormat)Enum.Parse(typeof(CadFormat), format, true), imageType);
    }
}

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class DrawingObjectCollection : DataSourceContainer
{
    /// <summary>
    /// The JSON constructor passes a null array to the base and skips ValidateDataSources. The
    /// other constructor validates its argument.
    /// </summary>
    [JsonConstructor]
    public DrawingObjectCollection()
        : base((LinkedFileBase[])null)
    {
        this.SetDataSourceType(BoxType2.External);
    }

    public DrawingObjectCollection(LinkedFileBase[] dataSources)
        : base(dataSources)
    {
        this.SetDataSourceType(BoxType2.External);
        ValidateDataSources(dataSources);
    }

    public override int GetSecondCode()
    {
        return 1819175749;
    }

    /// <summary>
    /// Casts the stored data source to PsdMetadata. An element of another type throws
    /// InvalidCastException.
    /// </summary>
    public PsdMetadata this[int index]
    {
        get { return (PsdMetadata)this.GetDataSources()[index]; }
    }

    /// <summary>
    /// An index greater than 1 returns a fixed constant. Index 1 or less (including 0 and
    /// negatives) falls back to GetFirstCode.
    /// </summary>
    internal override int GetSaveSize(int i)
    {
        if (i > 1)
        {
            return 943863348;
        }
        else
        {
            return this.GetFirstCode();
        }
    }
}

[JsonObject(MemberSerialization.OptIn)]
[Serializable]
internal sealed class ComplementRegionAction : PdfAction
{
    [JsonProperty] private SelneNo.RectangleF rect;

    public ComplementRegionAction(SelneNo.RectangleF rect)
    {
        this.rect = rect;
    }

    public override object ActionData => rect;

    public override RegionOperation ActionType => RegionOperation.ComplementRegion;

    /// <summary>
    /// The reference check is a shortcut. The as-cast gives null for null or any other type, so
    /// those compare unequal. Since the class is sealed, only exact ComplementRegionAction
    /// instances can be equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if ((object)this == obj)
        {
            return true;
        }

        var other = obj as ComplementRegionAction;
        return other != null && IsEqual(other);
    }

    /// <summary>
    /// The hash comes only from rect, the same field Equals compares. Equal actions therefore
    /// always share a hash code.
    /// </summary>
    public override int GetHashCode()
    {
        return rect.GetHashCode();
    }

    private bool IsEqual(ComplementRegionAction other)
    {
        return this.rect.Equals(other.rect);
    }
}

internal sealed class IntHolder2
{
    private int value;

    /// <summary>
    /// The constructor routes through SetValue, so the setter is the single place the field is
    /// assigned.
    /// </summary>
    public IntHolder2(int value)
    {
        SetValue(value);
    }

    public int GetValue()
    {
        return this.value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }
}

internal sealed class BorderImageStyle2 : PropertyBinderBase
{
    public override string GetName()
    {
        return "BorderImage";
    }

    public override CssProperty GetKind()
    {
        return CssProperty.BorderImage;
    }

    /// <summary>
    /// Returning false tells the base class this shorthand may not be declared with no value.
    /// </summary>
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override void ApplyValue(ParseContext style, IPropertyWriter builder, Context2 decl, bool state)
    {
        // Reads the lookup registries of the four longhand parsers. Kind-35 keywords are tested
        // against them in the order source, slice, width, repeat.
        Registry<ValueBase> sourceLookup = ((NamedValueReader)style.csho(CssProperty.BorderImageSource)).GetLookup();
        Registry<ValueBase> sliceLookup = ((TypeNameReader)style.csho(CssProperty.BorderImageSlice)).GetKnownTypes();
        Registry<ValueBase> widthLookup = ((TypeNameReader)style.csho(CssProperty.BorderImageWidth)).GetKnownTypes();
        Registry<ValueBase> repeatLookup = ((NamedValueReader)style.csho(CssProperty.BorderImageRepeat)).GetLookup();
        // values1 to values5 collect tokens for image, slice, width, fill and repeat, and are
        // applied below in that order.
        List<Context2> values1 = new List<Context2>();
        List<Context2> values2 = new List<Context2>();
        List<Context2> values3 = new List<Context2>();
        List<Context2> values4 = new List<Context2>();
        List<Context2> values5 = new List<Context2>();
        IEnumerator<Context2> enumerator = ExpressionNode.Detach(decl).GetEnumerator();
        // num is the 1-based position of the current loop step. It rises once per loop pass, so a
        // kind-4 token and the value it consumes count as one position.
        int num = 1;
        while (enumerator.MoveNext())
        {
            Context2 val = enumerator.Current;
            switch (val.Kind())
            {
                // A kind-12 token is copied into all five lists.
                case 12:
                    values1.Add(val);
                    values2.Add(val);
                    values3.Add(val);
                    values4.Add(val);
                    values5.Add(val);
                    break;
                case 35:
                    // The first registry that recognises the lowercased keyword wins. A keyword
                    // known to none of them throws. values4 never receives a keyword.
                    string text = val.GetText().ToLowerInvariant();
                    if (sourceLookup.ceqg(text) != null)
                    {
                        values1.Add(val);
                    }
                    else if (sliceLookup.ceqg(text) != null)
                    {
                        values2.Add(val);
                    }
                    else if (widthLookup.ceqg(text) != null)
                    {
                        values3.Add(val);
                    }
                    else
                    {
                        if (repeatLookup.ceqg(text) == null)
                        {
                            throw CreateFontByCode(val.Kind());
                        }

                        values5.Add(val);
                    }
                    break;
                case 27:
                case 24:
                    values1.Add(val);
                    break;
                // Kinds 13–23 are placed by position: step 2 goes to slice, 3 to width, 4 to fill.
                // At step 1 or beyond 4 they are dropped without error. For example, [24, 13, 13]
                // puts the tokens into image, slice and width.
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    if (num == 2)
                    {
                        values2.Add(val);
                    }
                    else if (num == 3)
                    {
                        values3.Add(val);
                    }
                    else if (num == 4)
                    {
                        values4.Add(val);
                    }
                    break;
                // A kind-4 token must be followed by a kind 13–23 token, which goes to width;
                // otherwise it throws. With [24, 4, 13, 13], step 2 takes the pair, and the last
                // 13 lands at step 3, which is width again.
                case 4:
                    if (!enumerator.MoveNext())
                    {
                        throw CreateFontByCode(val.Kind());
                    }

                    val = enumerator.Current;
                    short type = val.Kind();
                    if (type >= 13 && type <= 23)
                    {
                        values3.Add(val);
                    }
                    else
                    {
                        throw CreateFontByCode(val.Kind());
                    }
                    break;
                default:
                    throw CreateFontByCode(val.Kind());
            }
            num++;
        }
        // All five lists are passed on, even when empty, each with the same state flag.
        this.ApplyValue(
            builder,
            "image",
            (IList<Context2>)values1,
            state);
        this.ApplyValue(
            builder,
            "slice",
            (IList<Context2>)values2,
            state);
        this.ApplyValue(
            builder,
            "width",
            (IList<Context2>)values3,
            state);
        this.ApplyValue(
            builder,
            "fill",
            (IList<Context2>)values4,
            state);
        this.ApplyValue(
            builder,
            "repeat",
            (IList<Context2>)values5,
            state);
    }
}

internal sealed class ResourceStrings2
{
    /// <summary>
    /// Returns a fixed literal. It is static and reads no instance state.
    /// </summary>
    public static string GetName()
    {
        return "0.5.6";
    }
}

internal sealed class ContextHolder8
{
    gmc context;
    int level;

    /// <summary>
    /// The constructor stores a new gmc, so GetContext returns non-null until SetContext is given
    /// null. level starts at 0 and changes only through the internal SetLevel.
    /// </summary>
    public ContextHolder8()
    {
        SetContext(new gmc());
    }

    public gmc GetContext()
    {
        return context;
    }

    public void SetContext(gmc value)
    {
        context = value;
    }

    internal int GetLevel()
    {
        return level;
    }

    internal void SetLevel(int value)
    {
        level = value;
    }
}
