/*
 * Holds several small, independent internal types for HTML comparison nodes, TIFF GPS metadata, an
 * ASN.1 sequence wrapper, image quality options, gzip conversion, archive inspection, page loading
 * and name collection. Each class keeps its own fields. The methods that touch a caller's stream
 * (gzip saving, page loading and archive probing) do so within one call and leave the stream
 * itself undisposed, apart from whatever the guard in the page loader does. The ASN.1 wrapper is
 * the only type that both parses and re-emits data, and its parse and rebuild steps depend on the
 * element order described on those methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Comparison.Html.Node;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Tagging;

/// <summary>
/// A composite comparison node that carries three independent strings; each setter stores its value
/// as given, including null or empty, with no validation or link between id, key and tag name.
/// </summary>
internal sealed class HtmlNodeGroup : ComparisonHtmlCompositeNode, IHtmlNodeContainer, IComparisonContainer, IComparisonNode, System.Collections.IEnumerable, IIdentifiable, INamedTag
{
    private string id;

    private string key;

    private string tagName;

    public string GetId()
    {
        return id;
    }

    public void SetId(string value)
    {
        id = value;
    }

    public string GetKey()
    {
        return key;
    }

    public void SetKey(string value)
    {
        key = value;
    }

    public string GetTagName()
    {
        return tagName;
    }

    public void SetTagName(string value)
    {
        tagName = value;
    }
}

/// <summary>
/// GPS tags listed through these private numeric casts sit beside latitude, longitude, destination
/// latitude and longitude, time stamp and version ID, which come from named TiffTagID members
/// through CreateNamedDescriptor instead.
/// </summary>
internal sealed class TiffPropertyList2 : PropertyDescriptorCollection2
{
    private const TiffTagID GpsLatitudeRef = (TiffTagID)1;
    private const TiffTagID GpsLongitudeRef = (TiffTagID)3;
    private const TiffTagID GpsAltitudeRef = (TiffTagID)5;
    private const TiffTagID GpsAltitude = (TiffTagID)6;
    private const TiffTagID GpsSatellites = (TiffTagID)8;
    private const TiffTagID GpsStatus = (TiffTagID)9;
    private const TiffTagID GpsMeasureMode = (TiffTagID)10;
    private const TiffTagID GpsDop = (TiffTagID)11;
    private const TiffTagID GpsSpeedRef = (TiffTagID)12;
    private const TiffTagID GpsSpeed = (TiffTagID)13;
    private const TiffTagID GpsTrackRef = (TiffTagID)14;
    private const TiffTagID GpsTrack = (TiffTagID)15;
    private const TiffTagID GpsImgDirectionRef = (TiffTagID)16;
    private const TiffTagID GpsImgDirection = (TiffTagID)17;
    private const TiffTagID GpsMapDatum = (TiffTagID)18;
    private const TiffTagID GpsDestLatitudeRef = (TiffTagID)19;
    private const TiffTagID GpsDestLongitudeRef = (TiffTagID)21;
    private const TiffTagID GpsDestBearingRef = (TiffTagID)23;
    private const TiffTagID GpsDestBearing = (TiffTagID)24;
    private const TiffTagID GpsDestDistanceRef = (TiffTagID)25;
    private const TiffTagID GpsDestDistance = (TiffTagID)26;
    private const TiffTagID GpsProcessingMethod = (TiffTagID)27;
    private const TiffTagID GpsAreaInformation = (TiffTagID)28;
    private const TiffTagID GpsDateStamp = (TiffTagID)29;
    private const TiffTagID GpsDifferential = (TiffTagID)30;
    private const TiffTagID GpsHPositioningError = (TiffTagID)31;

    /// <summary>
    /// Runs lazily through yield, so every enumeration builds new descriptors and new interpreter
    /// instances in this fixed order. Each descriptor gets full access and the Location tag. Map
    /// datum and satellites use the overload without a TiffTagType.
    /// </summary>
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        yield return CreateDescriptor(GpsAltitude, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsAltitudeRef, TiffTagType.Byte, PropertyAccessLevels.Full, new RationalValueInterpreter(), LocationTags());
        yield return CreateDescriptor(GpsAreaInformation, TiffTagType.Undefined, PropertyAccessLevels.Full, new ByteArrayStringInterpreter(), LocationTags());
        yield return CreateDescriptor(GpsDateStamp, TiffTagType.Ascii, PropertyAccessLevels.Full, new ShortValueInterpreter(), LocationTags());
        yield return CreateDescriptor(GpsDestBearing, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsDestBearingRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new DirectionLabels(), LocationTags());
        yield return CreateDescriptor(GpsDestDistance, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsDestDistanceRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new ByteValueInterpreter(), LocationTags());
        yield return CreateNamedDescriptor(TiffTagID.GpsDestLatitude, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsDestLatitudeRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new DirectionCatalog(), LocationTags());
        yield return CreateNamedDescriptor(TiffTagID.GpsDestLongitude, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsDestLongitudeRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new DirectionLabels2(), LocationTags());
        yield return CreateDescriptor(GpsDifferential, TiffTagType.Short, PropertyAccessLevels.Full, new CorrectionStatusMessages(), LocationTags());
        yield return CreateDescriptor(GpsDop, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsImgDirection, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsImgDirectionRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new DirectionLabels(), LocationTags());
        yield return CreateNamedDescriptor(TiffTagID.GpsLatitude, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsLatitudeRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new DirectionCatalog(), LocationTags());
        yield return CreateNamedDescriptor(TiffTagID.GpsLongitude, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsLongitudeRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new DirectionLabels2(), LocationTags());
        yield return CreateDescriptor(GpsMapDatum, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsMeasureMode, TiffTagType.Ascii, PropertyAccessLevels.Full, new SByteValueInterpreter(), LocationTags());
        yield return CreateDescriptor(GpsProcessingMethod, TiffTagType.Undefined, PropertyAccessLevels.Full, new ByteArrayStringInterpreter(), LocationTags());
        yield return CreateDescriptor(GpsSatellites, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsSpeed, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsSpeedRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new SpeedUnitTable(), LocationTags());
        yield return CreateDescriptor(GpsStatus, TiffTagType.Ascii, PropertyAccessLevels.Full, new MeasurementMessages(), LocationTags());
        yield return CreateNamedDescriptor(TiffTagID.GpsTimeStamp, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsTrack, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsTrackRef, TiffTagType.Ascii, PropertyAccessLevels.Full, new DirectionLabels(), LocationTags());
        yield return CreateNamedDescriptor(TiffTagID.GpsVersionID, TiffTagType.Byte, PropertyAccessLevels.Full, LocationTags());
        yield return CreateDescriptor(GpsHPositioningError, TiffTagType.Rational, PropertyAccessLevels.Full, LocationTags());
    }

    /// <summary>
    /// Allocates a new one-element array on each call, so no two descriptors share the same tag
    /// array instance.
    /// </summary>
    private static PropertyTag[] LocationTags()
    {
        return new PropertyTag[] { Tags.PropertyType.Location };
    }
}

internal sealed class ExifSequence : AsnEncodable
{
    private readonly CssValueTerm exifPart;

    private readonly ExpressionPair gpsPart;

    private readonly DerBitString bitString;

    /// <summary>
    /// Precondition: the last element must be the bit string, and every earlier element must be an
    /// Asn1TaggedObject, or the cast throws. Earlier elements are walked backwards: Size() 0 goes
    /// to exifPart and any other size goes to gpsPart. For a three-element sequence, last is 2,
    /// index 1 is read first and index 0 second. If two elements land in the same slot, the lower
    /// index wins because it is assigned last.
    /// </summary>
    private ExifSequence(EncodableSequence sequence)
    {
        int last = sequence.GetCount() - 1;
        bitString = DerBitString.GetInstance(sequence[last]);
        for (int i = last - 1; i >= 0; i--)
        {
            Asn1TaggedObject tagged = (Asn1TaggedObject)sequence[i];
            if (tagged.Size() == 0)
            {
                exifPart = CssValueTerm.CreateFromTerm(tagged, true);
            }
            else
            {
                gpsPart = ExpressionPair.Create(tagged, true);
            }
        }
    }

    /// <summary>
    /// An existing instance is returned as is, without copying. A raw EncodableSequence is parsed,
    /// and any other type throws an ArgumentException that names its runtime type.
    /// </summary>
    public static ExifSequence FromObject(object obj)
    {
        if (obj is ExifSequence)
        {
            return (ExifSequence)obj;
        }

        if (obj is EncodableSequence)
        {
            return new ExifSequence((EncodableSequence)obj);
        }

        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public CssValueTerm ExifPart()
    {
        return exifPart;
    }

    public ExpressionPair GpsPart()
    {
        return gpsPart;
    }

    /// <summary>
    /// Rebuilds the sequence with tag 0 for exifPart and tag 1 for gpsPart, then the bit string
    /// last. Keeping the bit string last matters because the constructor reads it from the final
    /// position. A missing part is left out, so output may hold one, two or three elements.
    /// </summary>
    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[0]);
        AddTagged(items, 0, exifPart);
        AddTagged(items, 1, gpsPart);
        items.AddRange(new AsnEncodable[] { bitString });
        return new DerSequence(items);
    }

    /// <summary>
    /// A null value adds nothing, so an absent optional part produces no tagged entry at all.
    /// </summary>
    private void AddTagged(ItemList items, int tagNumber, AsnEncodable value)
    {
        if (value != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, tagNumber, value) });
        }
    }
}

/// <summary>
/// Quality defaults to 95. Options start non-null and the setter swaps null for a new ViewState, so
/// GetOptions never returns null. Channel has no such guard.
/// </summary>
internal sealed class QualityOptions : StoreProvider
{
    private bool isEnabled;

    private FieldState channel;

    private ViewState options = new ViewState();

    private int quality = 95;

    public QualityOptions(IFontProvider fontProvider)
    {
        channel = new FieldState(fontProvider);
    }

    public FieldState GetChannel()
    {
        return channel;
    }

    public void SetChannel(FieldState value)
    {
        channel = value;
    }

    public ViewState GetOptions()
    {
        return options;
    }

    public void SetOptions(ViewState value)
    {
        options = value == null ? new ViewState() : value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    /// <summary>
    /// Inclusive range 0 to 100: 0 and 100 are accepted, while -1 or 101 throw and leave the
    /// previous quality in place.
    /// </summary>
    public void SetQuality(int value)
    {
        if (value < 0 || value > 100)
        {
            throw new ArgumentException("value");
        }

        quality = value;
    }
}

internal sealed class GzipFormatHandler : ConverterBase2
{
    /// <summary>
    /// Computed once when the type initializes, by pairing the loadable types of CompressionLoader4
    /// with the Gzip and Gz targets.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader4.CanLoad, new FileType[] { CompressionFileType.Gzip, CompressionFileType.Gz });

    /// <summary>
    /// The document must be an ArchiveItem, or the cast throws. The entry is extracted fully into
    /// memory, then rewound to position 0. Without the rewind, the archive would read from the
    /// buffer's end and get no data. Both the archive and the buffer are disposed once Save has
    /// written to output.
    /// </summary>
    protected override void CompressToStream(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        ArchiveItem item = (ArchiveItem)document;
        using (Aspose.Zip.Gzip.GzipArchive archive = LoaderFactory2.CreateGzipArchive())
        using (MemoryStream buffer = new MemoryStream())
        {
            item.GetArchiveEntry().Extract(buffer);
            buffer.Position = 0L;
            archive.SetSource(buffer);
            archive.Save(output);
        }
    }
}

internal sealed class LicensedMergeFactory : IStreamLoader
{
    /// <summary>
    /// Builds the metadata first, then wraps the stream in a guard tied to a context made from the
    /// handler payload, for as long as the entries are added.
    /// </summary>
    public DocumentMetadata Load(Stream stream, HandlerBase handler)
    {
        DocumentMetadata metadata = DocumentFactory3.CreateMetadata(stream, handler);
        MergeContext context = new MergeContext(handler.GetPayload());
        using (StreamGuard2 guard = new StreamGuard2(stream, context, true))
        {
            int pageCount = 1;
            // When the library is unlicensed and the count is above 3, it is cut to 3.
            if (!GalnoRas.Merger.License.IsLicensed && pageCount > 3)
            {
                pageCount = 3;
            }

            for (int page = 0; page < pageCount; page++)
            {
                // The third argument is the 1-based page number, so page 0 adds an entry built as
                // (1, 1, 1).
                ColorComponents image = new ColorComponents(1, 1, page + 1);
                metadata.Entries().Add(image);
            }
        }

        return metadata;
    }
}

internal sealed class ArchiveInfoReader : IFileInfoLoader
{
    private readonly GalnoRas.Viewer.FileType fileType;

    public ArchiveInfoReader(GalnoRas.Viewer.FileType fileType)
    {
        this.fileType = fileType;
    }

    /// <summary>
    /// The result carries the file type given to the constructor. Only the Encrypted flag comes
    /// from the stream.
    /// </summary>
    public GalnoRas.Viewer.Results.FileInfo LoadInfo(Func<Stream> streamFactory, Action<IDisposable> registerDisposable)
    {
        GalnoRas.Viewer.Results.FileInfo info = new GalnoRas.Viewer.Results.FileInfo(fileType);
        info.Encrypted = IsEncrypted(streamFactory);
        return info;
    }

    /// <summary>
    /// Rewinds through StreamHelpers2.RewindIfSeekable before probing, so detection starts at the
    /// beginning whatever was read earlier. The finally block rewinds again, so later readers of
    /// the same stream start at zero even when the probe throws. The archive counts as encrypted
    /// when either its content or its file names are encrypted. The stream is not disposed here.
    /// </summary>
    private bool IsEncrypted(Func<Stream> streamFactory)
    {
        Stream stream = streamFactory();
        StreamHelpers2.RewindIfSeekable(stream);
        try
        {
            Aspose.Zip.ArchiveInfo.ArchiveInstanceInfo archiveInfo = Aspose.Zip.ArchiveInfo.ArchiveInstanceInfo.GetArchiveInstanceInfo(stream);
            if (archiveInfo.IsContentEncrypted)
            {
                return true;
            }

            return archiveInfo.AreFileNamesEncrypted;
        }
        finally
        {
            StreamHelpers2.RewindIfSeekable(stream);
        }
    }
}

/// <summary>
/// Keeps names in insertion order, including duplicates and nulls. GetNames hands out the live
/// list, so a caller's edits change the collector. ToArray returns a separate copy that later
/// additions do not affect.
/// </summary>
internal sealed class NameCollector
{
    private readonly List<string> names = new List<string>();

    public NameCollector()
    {
    }

    public void AddName(string item)
    {
        names.Add(item);
    }

    public List<string> GetNames()
    {
        return names;
    }

    public string[] ToArray()
    {
        string[] result = new string[names.Count];
        names.CopyTo(result);
        return result;
    }
}
