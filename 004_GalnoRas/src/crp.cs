/*
 * Holds several independent internal helpers. OcspResponseBuilder gathers items into lists and
 * emits them as one nested sequence. DataSetTypeConverter works out, for each eligible string
 * column of a DataSet, the first type in an ordered list that every non-blank value parses as,
 * then rebuilds the column with that type. Other classes re-save a document's entry as LZMA,
 * render selected pages to images, create resource files and URLs from format strings, serialize a
 * password message, pick the best-scoring charset candidate, and build a comparable key
 * identifier.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class DirectionLabels2 : LookupTableBase {
    /// <summary>
    /// Maps single-letter direction codes to full English names; only east and west are present.
    /// </summary>
    private static readonly Dictionary<string, string> Labels = new Dictionary<string, string>
    {
        { "E", "East" },
        { "W", "West" }
    };
}
internal sealed class OcspResponseBuilder {
    private readonly ItemList statuses = new ItemList(new AsnEncodable[0]);

    private readonly ItemList revokedCertificates = new ItemList(new AsnEncodable[0]);

    private readonly ItemList responderIds = new ItemList(new AsnEncodable[0]);

    public OcspResponseBuilder()
    {
    }

    public OcspResponseBuilder AddStatus(ArgumentSet status)
    {
        AsnEncodable[] items = new AsnEncodable[1]
        {
            status
        };
        statuses.AddRange(items);
        return this;
    }

    public OcspResponseBuilder AddStatus(ArgumentSet status, ExpressionPair revokedCertificate)
    {
        // Keeps statuses and revoked certificates index-aligned, so pairs may be added only while
        // both lists are the same length. After one AddStatus(status) call the lengths are 1 and
        // 0, so a later AddStatus(status, revokedCertificate) throws.
        if (statuses.Length() != revokedCertificates.Length())
        {
            throw new InvalidOperationException("status and revCerts sequence must be in common order");
        }
        AsnEncodable[] items = new AsnEncodable[1]
        {
            status
        };
        statuses.AddRange(items);
        AsnEncodable[] items2 = new AsnEncodable[1]
        {
            revokedCertificate
        };
        revokedCertificates.AddRange(items2);
        return this;
    }

    public OcspResponseBuilder AddResponderId(CertificateList2 responderId)
    {
        AsnEncodable[] items = new AsnEncodable[1]
        {
            responderId
        };
        responderIds.AddRange(items);
        return this;
    }

    /// <summary>
    /// The statuses sequence is always the first element, even when empty. The revoked-certificate
    /// list (ByteValueEntry marked 0) and the responder-id list (marked 1) are appended only when
    /// they hold items, and in that order.
    /// </summary>
    public ParsedSequence Build()
    {
        ItemList sequence = new ItemList(new AsnEncodable[0]);
        AsnEncodable[] items = new AsnEncodable[1]
        {
            new DerSequence(statuses)
        };
        sequence.AddRange(items);
        if (revokedCertificates.Length() != 0)
        {
            AsnEncodable[] items2 = new AsnEncodable[1]
            {
                new ByteValueEntry(true, 0, new DerSequence(revokedCertificates))
            };
            sequence.AddRange(items2);
        }
        if (responderIds.Length() != 0)
        {
            AsnEncodable[] items3 = new AsnEncodable[1]
            {
                new ByteValueEntry(true, 1, new DerSequence(responderIds))
            };
            sequence.AddRange(items3);
        }
        return ParsedSequence.FromObject(new DerSequence(sequence));
    }
}
internal static class DataSetTypeConverter
{
    internal interface IDateParser
    {
        DateTime Parse(string p0);
    }

    /// <summary>
    /// Order decides the result, because the first type that fits is chosen. Trying long before
    /// double keeps whole numbers integral: "12" becomes long, while "1.5" fails long and becomes
    /// double.
    /// </summary>
    private static readonly Type[] DefaultTypeOrder = new Type[4]
    {
        typeof(long),
        typeof(double),
        typeof(bool),
        DateTimeTypes.DateTimeType
    };

    /// <summary>
    /// With no parser, ParseDate falls back to NumberFormatter.ParseDateTime.
    /// </summary>
    internal static void ConvertColumnTypes(DataSet dataSet)
    {
        ConvertColumnTypes(dataSet, (IDateParser)null);
    }

    internal static void ConvertColumnTypes(DataSet dataSet, IDateParser dateTimeParser)
    {
        ConvertColumnTypes(dataSet, DefaultTypeOrder, dateTimeParser);
    }

    /// <summary>
    /// Simple-content columns are changed to element mapping before any column is replaced. The
    /// loop runs over the list returned by GetStringColumns, not over table.Columns, which lets
    /// ReplaceColumnWithType add and remove columns during the loop.
    /// </summary>
    internal static void ConvertColumnTypes(DataSet dataSet, Type[] typeOrder, IDateParser dateTimeParser)
    {
        foreach (DataTable table in dataSet.Tables)
        {
            ConvertSimpleContentToElements(table);
            foreach (DataColumn item in GetStringColumns(table, Array.Empty<string>()))
            {
                Type type = DetectColumnType(table.Rows, item, typeOrder, dateTimeParser);
                if (type != null)
                {
                    ReplaceColumnWithType(table, item, type, dateTimeParser);
                }
            }
        }
    }

    /// <summary>
    /// Keeps only string columns that are not hidden, not used by a unique or foreign-key
    /// constraint, and not named in columnsToExclude. A null exclusion array excludes nothing.
    /// </summary>
    internal static List<DataColumn> GetStringColumns(DataTable table, string[] columnsToExclude)
    {
        List<DataColumn> list = new List<DataColumn>(table.Columns.Count);
        foreach (DataColumn column in table.Columns)
        {
            if (column.DataType != typeof(string) || column.ColumnMapping == MappingType.Hidden || IsConstrained(column, table.Constraints))
            {
                continue;
            }
            if (columnsToExclude == null || !ArrayComparer.Contains(columnsToExclude, column.ColumnName))
            {
                list.Add(column);
            }
        }
        return list;
    }

    /// <summary>
    /// ADO.NET will not add an element column to a table that still holds a SimpleContent column.
    /// ReplaceColumnWithType adds columns with the default Element mapping, so this conversion must
    /// run first.
    /// </summary>
    internal static void ConvertSimpleContentToElements(DataTable table)
    {
        foreach (DataColumn column in table.Columns)
        {
            if (column.ColumnMapping == MappingType.SimpleContent)
            {
                column.ColumnMapping = MappingType.Element;
            }
        }
    }

    /// <summary>
    /// Constrained columns are left alone because ReplaceColumnWithType removes the original
    /// column, and the columns collection will not remove a column a constraint uses. Only unique
    /// and foreign-key constraints are checked.
    /// </summary>
    private static bool IsConstrained(DataColumn column, ConstraintCollection constraints)
    {
        foreach (Constraint constraint in constraints)
        {
            UniqueConstraint uniqueConstraint = constraint as UniqueConstraint;
            if (uniqueConstraint != null && Array.IndexOf(uniqueConstraint.Columns, column) >= 0)
            {
                return true;
            }
            ForeignKeyConstraint foreignKeyConstraint = constraint as ForeignKeyConstraint;
            if (foreignKeyConstraint != null && Array.IndexOf(foreignKeyConstraint.Columns, column) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For each candidate type the rows are scanned in turn. DBNull and empty values are skipped,
    /// and the first value that fails to parse ends that candidate. If the first pass finds no
    /// non-blank value, null is returned and the column stays string. For example, "3" and "2.5"
    /// fail long on "2.5" and give double, while "yes" fits no type and gives null.
    /// </summary>
    private static Type DetectColumnType(DataRowCollection rows, DataColumn column, Type[] typeOrder, IDateParser dateTimeParser)
    {
        foreach (Type type in typeOrder)
        {
            bool flag = false;
            bool flag2 = true;
            foreach (DataRow row in rows)
            {
                object obj = row[column];
                if (!(obj is DBNull) && !(obj.ToString() == string.Empty))
                {
                    flag = true;
                    flag2 = CanParseAs(obj.ToString(), type, dateTimeParser);
                    if (!flag2)
                    {
                        break;
                    }
                }
            }
            if (!flag)
            {
                return null;
            }
            if (flag2)
            {
                return type;
            }
        }
        return null;
    }

    /// <summary>
    /// Tests a single value against the default order but skips the date type. Null or empty input
    /// gives null, and text that fits neither long, double nor bool gives string.
    /// </summary>
    internal static Type InferType(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }
        Type[] array = DefaultTypeOrder;
        foreach (Type type in array)
        {
            if (type != DateTimeTypes.DateTimeType && CanParseAs(data, type, null))
            {
                return type;
            }
        }
        return typeof(string);
    }

    /// <summary>
    /// Each parser signals failure with a sentinel: long.MinValue for long, NaN for double and
    /// DateTime.MinValue for dates. Booleans accept only the exact, case-sensitive "true" or
    /// "false", so "True" is rejected. Any type outside the four handled ones returns false.
    /// </summary>
    internal static bool CanParseAs(string data, Type dataType, IDateParser dateTimeParser)
    {
        if (string.IsNullOrEmpty(data))
        {
            return false;
        }
        if (dataType == typeof(long))
        {
            return IsLongInRange(data, long.MinValue, long.MaxValue);
        }
        if (dataType == typeof(double))
        {
            return !double.IsNaN(NumberFormatter.ParseDouble(data));
        }
        if (dataType == typeof(bool))
        {
            if (!TextUtilities.EqualsCaseSensitive(data, "true"))
            {
                return TextUtilities.EqualsCaseSensitive(data, "false");
            }
            return true;
        }
        if (dataType == DateTimeTypes.DateTimeType)
        {
            return ParseDate(data, dateTimeParser) != DateTime.MinValue;
        }
        return false;
    }

    private static bool IsLongInRange(string data, long minValue, long maxValue)
    {
        long num = NumberFormatter.ParseLong(data);
        // long.MinValue is the parse-failure result, so text equal to that value is rejected as
        // well.
        if (num != long.MinValue && num >= minValue)
        {
            return num <= maxValue;
        }
        return false;
    }

    /// <summary>
    /// Must agree with CanParseAs, since it runs only on values detection already accepted. Empty
    /// text becomes DBNull, and a bool is true only for exactly "true".
    /// </summary>
    private static object ConvertValue(string data, Type newType, IDateParser dateTimeParser)
    {
        if (string.IsNullOrEmpty(data))
        {
            return DBNull.Value;
        }
        if (newType == typeof(long))
        {
            return NumberFormatter.ParseLong(data);
        }
        if (newType == typeof(double))
        {
            return NumberFormatter.ParseDouble(data);
        }
        if (newType == typeof(bool))
        {
            return TextUtilities.EqualsCaseSensitive(data, "true");
        }
        if (newType == DateTimeTypes.DateTimeType)
        {
            return DateTimeTypes.ToStorageValue(ParseDate(data, dateTimeParser));
        }
        return null;
    }

    private static DateTime ParseDate(string value, IDateParser dateTimeParser)
    {
        if (dateTimeParser == null)
        {
            return NumberFormatter.ParseDateTime(value, true);
        }
        return dateTimeParser.Parse(value);
    }

    /// <summary>
    /// The original column is renamed to a fresh GUID so its name is free for the replacement. The
    /// new column is appended last, so the column's position in the table changes. Values are cast
    /// to string, which relies on the original being a string column. DBNull is copied unchanged,
    /// and the original column is removed once every row is filled.
    /// </summary>
    internal static void ReplaceColumnWithType(DataTable table, DataColumn originalColumn, Type newType, IDateParser dateTimeParser)
    {
        string columnName = originalColumn.ColumnName;
        Guid guid = Guid.NewGuid();
        originalColumn.ColumnName = guid.ToString();
        DataColumn dataColumn = table.Columns.Add(columnName, newType);
        foreach (DataRow row in table.Rows)
        {
            object obj = row[originalColumn];
            if (obj != DBNull.Value)
            {
                row[dataColumn] = ConvertValue((string)obj, newType, dateTimeParser);
            }
            else
            {
                row[dataColumn] = obj;
            }
        }
        table.Columns.Remove(originalColumn);
    }
}
internal sealed class LzmaSaveConverter : ConverterBase2
{
    /// <summary>
    /// Pairs each type the compression loader can load with LZMA as the save target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader2.CanLoad, new FileType[] { CompressionFileType.Lzma });

    protected override void SaveToStream(IConvertibleDocument input, Stream destination, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The input must be a ZstandardDocument, or the cast throws InvalidCastException.
        ZstandardDocument document = (ZstandardDocument)input;
        using (Aspose.Zip.LZMA.LzmaArchive lzmaArchive = LoaderFactory2.CreateLzmaArchive())
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The entry is copied into memory and rewound to position 0 so the archive reads
                // it from the start. Save runs inside the using block because the memory stream is
                // disposed afterwards.
                document.GetEntry().Extract(memoryStream);
                memoryStream.Position = 0L;
                lzmaArchive.SetSource(memoryStream);
                lzmaArchive.Save(destination);
            }
        }
    }
}
internal sealed class PageImageRenderer2 : IEntryReader
{
    public List<ImageResult> GenerateThumbnails(Stream input, RenderOptions3 options)
    {
        using (DocumentHolder3 documentHolder = new DocumentHolder3(input, new WordsDocumentSource(options.GetPayload(), options.GetName(), false), true))
        {
            ZenbeMex.Layout.LayoutCollector lc = new ZenbeMex.Layout.LayoutCollector(documentHolder.Document);
            // Page layout is updated after the layout collector is created and before any page is
            // extracted from it.
            documentHolder.Document.UpdatePageLayout();
            PageExtractor2 pageExtractor = new PageExtractor2(lc);
            ZenbeMex.Saving.ImageSaveOptions imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(SaveFormatMapper.ToWordsFormat(options.Format()));
            imageSaveOptions.Resolution = (float)options.Limit();
            // The selected page numbers are resolved against the document's page count. Each
            // number labels the ImageResult built for that page.
            List<int> list = options.GetShardIdsOrDefault(documentHolder.Document.PageCount);
            List<ImageResult> list2 = new List<ImageResult>();
            foreach (int item in list)
            {
                ZenbeMex.Document document = pageExtractor.ExtractPage(item);
                // The image stream is not disposed here; it goes to the caller inside ImageResult.
                Stream stream = new MemoryStream();
                document.Save(stream, imageSaveOptions);
                ImageResult item2 = new ImageResult(item, stream);
                list2.Add(item2);
            }
            ThumbnailRegistry.Register(list2);
            return list2;
        }
    }
}
internal sealed class FileResourceFactory : IResourceStreamFactory
{
    private readonly string pathFormat;

    private readonly string urlFormat;

    /// <summary>
    /// Both formats take the page number as {0} and the resource file name as {1}.
    /// </summary>
    public FileResourceFactory(string pathFormat, string urlFormat)
    {
        this.pathFormat = pathFormat;
        // Collapses each run of slashes or backslashes in the URL format into one forward slash,
        // so "img\\{0}//{1}" becomes "img/{0}/{1}". This is applied to the format only, so
        // substituted file names keep their own separators.
        this.urlFormat = Regex.Replace(urlFormat, "[/\\\\]+", "/");
    }

    public Stream CreateResourceStream(int pageNumber, Resource resource)
    {
        string path = string.Format(pathFormat, pageNumber, resource.FileName);
        string directoryName = Path.GetDirectoryName(path);
        // A bare file name yields an empty directory name, in which case no directory is created.
        // File.Create then overwrites any existing file at the path.
        if (!string.IsNullOrEmpty(directoryName))
        {
            PathUtilities.EnsureDirectory(directoryName);
        }
        return File.Create(path);
    }

    public string CreateResourceUrl(int pageNumber, Resource resource)
    {
        return string.Format(urlFormat, pageNumber, resource.FileName);
    }

    /// <summary>
    /// Closes the stream that CreateResourceStream returned.
    /// </summary>
    public void ReleaseResourceStream(int pageNumber, Resource resource, Stream stream)
    {
        stream.Dispose();
    }
}
internal sealed class EncryptionPasswordResponse : EnumWriterBase
{
    private string password;

    public EncryptionPasswordResponse(string password)
        : base(WorkerMessageType.PasswordResponse)
    {
        SetPassword(password);
    }

    /// <summary>
    /// Reads only the password, so the message-type varint that WriteData writes first must already
    /// have been consumed from the stream.
    /// </summary>
    public EncryptionPasswordResponse(Stream inStream)
        : base(WorkerMessageType.PasswordResponse)
    {
        SetPassword(BinarySerializer.ReadNullableString(inStream));
    }

    public string GetPassword()
    {
        return password;
    }

    private void SetPassword(string password)
    {
        this.password = password;
    }

    public override void WriteData(Stream destination)
    {
        // Writes the message type as a varint, then the password as a nullable string, so a null
        // password round-trips.
        BinarySerializer.WriteVarInt((int)GetMessageType(), destination);
        BinarySerializer.WriteNullableString(GetPassword(), destination);
    }
}
internal sealed class CharsetDetector : RangeCoder
{
    /// <summary>
    /// Static, so every instance scores against the same sample bytes.
    /// </summary>
    protected static byte[] SampleBytes;

    private readonly RangeCoder.NamedIntArray[] candidates;

    /// <summary>
    /// Scores every candidate and keeps the highest. Because the comparison is strict, a tie keeps
    /// the earlier candidate. The result encoding is windows-1252 when the body has control codes,
    /// otherwise ISO-8859-1. If no candidates exist the best score stays -1, and any best score of
    /// 0 or less returns null.
    /// </summary>
    public override DetectionResult Resolve(CharsetDetector2 bodyData)
    {
        string encoding = (bodyData.HasControlCodes() ? "windows-1252" : "ISO-8859-1");
        int num = -1;
        string key = null;
        RangeCoder.NamedIntArray[] array = candidates;
        for (int i = 0; i < array.Length; i++)
        {
            RangeCoder.NamedIntArray candidate = array[i];
            int num2 = RangeCoder.Encode(bodyData, candidate.Values, SampleBytes);
            if (num2 > num)
            {
                num = num2;
                key = candidate.Name;
            }
        }
        if (num > 0)
        {
            return new DetectionResult(num, encoding, key);
        }
        return null;
    }

    public override string GetName()
    {
        return "ISO-8859-1";
    }
}
internal sealed class KeyIdentifier {
    internal readonly AlgorithmIdentifier Identifier;

    public KeyIdentifier(AlgorithmIdentifier name) {
        Identifier = name;
    }

    public KeyIdentifier(IssuerName name) {
        try {
            Identifier = new AlgorithmIdentifier(name);
        } catch (Exception e) {
            throw new ArgumentException("can't decode name.", e);
        }
    }

    /// <summary>
    /// Parses the key, takes a SHA-1 digest of the octets of the pair's second part, and wraps the
    /// digest as the identifier. Any failure along the way is rethrown as KeyIdentifierException
    /// with the cause attached.
    /// </summary>
    public KeyIdentifier(FlagHolder key) {
        try {
            KeyParameterPair2 pair = KeyParser.Parse(key);
            byte[] array = ByteTransformer.Digest("SHA1", pair.GetSecond().GetOctets());
            Identifier = new AlgorithmIdentifier(new BinaryPartWriter(array));
        } catch (Exception ex) {
            throw new KeyIdentifierException("problem creating ID: " + ex, ex);
        }
    }

    public AlgorithmIdentifier GetIdentifier() {
        return Identifier;
    }

    /// <summary>
    /// Equality and the hash code both delegate to Identifier, so equal identifiers hash alike.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == this) {
            return true;
        }
        KeyIdentifier objB;
        if ((objB = (obj as KeyIdentifier)) == null) {
            return false;
        }

        return Identifier.Equals(objB.Identifier);
    }

    public override int GetHashCode() {
        return Identifier.GetHashCode();
    }
}
