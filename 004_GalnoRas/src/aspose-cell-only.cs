/*
 * Holds several independent internal helpers: an aligner that cancels matching deleted and
 * inserted space runs between neighbouring comparison records, an XML child collector, a
 * string-valued encodable object, a single-worksheet spreadsheet-to-JSON saver, a wrapper that
 * unifies entries from several archive formats, a text-carrying form-field signature, a
 * threshold-driven line segmenter, a converter-settings holder and a word-processing page
 * previewer. They share no state with one another. Within the aligner, AlignChanges drives the
 * pairwise walk, and each helper below it narrows the work until matching space runs are removed
 * from one record and unmarked in its neighbour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using DraneZo.Annotations;
using DraneZo.Forms;
using ZenbeMex;
using ZenbeMex.Saving;
using Aspose.Zip;
using Aspose.Zip.Bzip2;
using Aspose.Zip.Gzip;
using Aspose.Zip.Rar;
using Aspose.Zip.SevenZip;
using Aspose.Zip.Tar;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using AW = ZenbeMex;
using ChangeType = GalnoRas.Comparison.Options.ChangeType;
using FormFieldSignature = GalnoRas.Signature.Domain.FormFieldSignature;
using Page = DraneZo.Page;
using PreviewOptions = GalnoRas.Redaction.Options.PreviewOptions;
using Rectangle = DraneZo.Rectangle;
using SignOptions = GalnoRas.Signature.Options.SignOptions;
using Size = System.Drawing.Size;

internal sealed partial class InlineChangeAligner
{
    #region Fields

    private readonly ComparisonContext context;
    #endregion

    #region Constructors

    internal InlineChangeAligner(ComparisonContext context)
    {
        this.context = context;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Walks each adjacent pair (i - 1, i) of records. The helpers can remove a record from
    /// records, but records.Count is re-read on every pass, so the walk stops at the shortened end.
    /// A list with one record has no pairs, so it only gets MergeSpacedChanges.
    /// </summary>
    internal void AlignChanges(List<IRecordSet> records)
    {
        DiffRefiner refiner = new DiffRefiner();

        if (records.Count == 1)
        {
            DiffRefiner.MergeSpacedChanges(records[0]);
        }

        for(int i = 1; i < records.Count; i++)
        {
            //If current node is changed next to a modified node
            if (records[i].GetChangeType() != ChangeType.NotModified && records[i - 1].GetChangeType() == ChangeType.Modified || records[i].GetChangeType() == ChangeType.Modified && records[i - 1].GetChangeType() != ChangeType.NotModified) 
            {
                // Reached when one side is Modified and the other is changed in any way. Because
                // && binds tighter than ||, the condition reads (current changed && previous
                // Modified) || (current Modified && previous changed).
                AlignBoundarySpaces(records[i - 1], records[i], records, i);
            }

            //If previous or current node has changes
            if (records[i].GetChangeType() != ChangeType.NotModified || records[i - 1].GetChangeType() != ChangeType.NotModified)
            {
                // Runs after the boundary alignment, so the refiner sees rows already trimmed or
                // unmarked by it.
                refiner.RefineSafely(records[i - 1], records[i], records, i);
            }
        }
    }

    /// <summary>
    /// Builds two strings: the trailing run of rows in previous that share its last row's Inserted
    /// or Deleted type or are " ", and the leading run of rows in current that share its first
    /// row's type or are " ". It splits both strings into tokens and passes them on for comparison.
    /// If a side's edge row is neither Inserted nor Deleted, that side's token list stays empty.
    /// </summary>
    private static void AlignBoundarySpaces(IRecordSet previous, IRecordSet current, List<IRecordSet> records, int index)
    {
        int i;
        IList<string> previousTokens;
        string previousSpaces;
        string currentSpaces;
        TextSplitter splitter = new TextSplitter();

        previousSpaces = null;
        currentSpaces = null;
        previousTokens = new List<string>();

        IList<string> currentTokens = new List<string>();

        // Indexing runs from the end as Count - i, so i = 1 addresses the last row.
        i = 1;

        //if both nodes have content
        if (previous.Rows().Count > 0 && current.Rows().Count > 0)
        {
            if (previous.Rows()[previous.Rows().Count - i].GetChangeType() == ChangeType.Inserted ||
                previous.Rows()[previous.Rows().Count - i].GetChangeType() == ChangeType.Deleted)
            {
                // The first test always holds for i = 1, because the last row is compared with
                // itself, so previousSpaces is never null after this loop. Example: rows
                // "x"(NotModified), " "(Deleted), "y"(Deleted) give "y", then " y", then stop at
                // "x".
                for (; previous.Rows()[previous.Rows().Count - i].GetChangeType() == previous.Rows()[previous.Rows().Count - 1].GetChangeType()
                       || previous.Rows()[previous.Rows().Count - i].GetText() == " "; i++)
                {
                    //save deleted/inserted Empty Space Characters
                    previousSpaces = previous.Rows()[previous.Rows().Count - i].GetText() + previousSpaces;

                    // Breaks after index 0 has been prepended, so the next iteration never reads
                    // index -1.
                    if (previous.Rows().Count - i <= 0)
                    {
                        break;
                    }
                }

                // tokenize the text
                previousTokens = splitter.SplitIntoCharacters(previousSpaces);

                // A leading space token is dropped from the previous side only, so a run that
                // begins with a separating space can still match current's run.
                if (previousTokens[0].Equals(" "))
                {
                    previousTokens.RemoveAt(0);
                }
            }

            // Resets the counter because current is scanned forward from its first row.
            i = 0;

            if (current.Rows()[0].GetChangeType() == ChangeType.Inserted ||
                current.Rows()[0].GetChangeType() == ChangeType.Deleted)
            {
                //save deleted/inserted Empty Space Characters
                for (; current.Rows()[i].GetChangeType() == current.Rows()[0].GetChangeType()
                       || current.Rows()[i].GetText() == " "; i++)
                {
                    currentSpaces += current.Rows()[i].GetText();

                    // Stops after the last row has been appended, so the scan never indexes past
                    // Count - 1.
                    if (i >= current.Rows().Count - 1)
                    {
                        break;
                    }
                }

                // tokenize the text
                currentTokens = splitter.SplitIntoCharacters(currentSpaces);
            }

            CompareSpaceTokens(previous, current, previousTokens, currentTokens, records, index);
        }
    }

    /// <summary>
    /// Reports a match only when both lists have the same length and every token is equal. Two
    /// empty lists leave isIdentical false, so nothing is cleared when neither edge carried an
    /// insertion or deletion. Example: ["y"] against ["y"] calls ClearSpaces with count 1.
    /// </summary>
    private static void CompareSpaceTokens(IRecordSet previous, IRecordSet current, IList<string> previousTokens, IList<string> currentTokens, List<IRecordSet> records, int index)
    {
        bool isIdentical = false;

        if (previousTokens.Count == currentTokens.Count)
        {
            for (int i = 0; i < previousTokens.Count; i++)
            {
                if (previousTokens[i] == currentTokens[i])
                {
                    isIdentical = true;
                }
                else
                {
                    isIdentical = false;
                    break;
                }
            }
        }

        if (isIdentical)
        {
            ClearSpaces(previous, current, previousTokens.Count, records, index);
        }
    }

    /// <summary>
    /// The caller has already checked that previous has rows. A Deleted last row takes the deleted
    /// branch, and every other type takes the inserted branch.
    /// </summary>
    private static void ClearSpaces(IRecordSet previous, IRecordSet current, int count, IList records, int index)
    {
        if (previous.Rows()[previous.Rows().Count - 1].GetChangeType() == ChangeType.Deleted)
        {
            //clears deleted space
            ClearDeletedSpaces(previous, current, records, count, index);
        }
        else
        {
            //clears inserted space
            ClearInsertedSpaces(previous, current, records, count, index);
        }
    }

    /// <summary>
    /// Drops up to count leading rows of current that are Deleted or " ", then resets up to count
    /// trailing Inserted or " " rows of previous to NotModified. As a result, text inserted on one
    /// side and deleted on the other is shown once, as unchanged.
    /// </summary>
    private static void ClearInsertedSpaces(IRecordSet previous, IRecordSet current, IList records, int count, int index)
    {
        //clears inserted space
        for (int i = 0; i < count; i++)
        {
            if (current.Rows().Count > 0 && (current.Rows()[0].GetChangeType() == ChangeType.Deleted || current.Rows()[0].GetText() == " "))
            {
                current.Rows().RemoveAt(0);
            }
            else if (current.Rows().Count == 0)
            {
                // Removes the emptied current record, which shifts later records down one place in
                // the caller's list.
                records.RemoveAt(index);
                break;
            }
            else
            {
                break;
            }
        }

        //make changes to the new space nodes
        for (int i = 1; i <= count; i++)
        {
            // Starts at i = 1, so at most count trailing rows of previous are reset to
            // NotModified.
            if (previous.Rows().Count - i >= 0 && (previous.Rows()[previous.Rows().Count - i].GetChangeType() == ChangeType.Inserted || previous.Rows()[previous.Rows().Count - i].GetText() == " "))
            {
                //if there are inserted empty space characters
                previous.Rows()[previous.Rows().Count - i].SetChangeType(ChangeType.NotModified);
            }
            else
            {
                // Stops at the first row from the end that is neither Inserted nor " ", so
                // unrelated content keeps its change type.
                break;
            }
        }
    }

    /// <summary>
    /// Mirrors ClearInsertedSpaces. It removes up to count trailing Deleted or " " rows from
    /// previous, then resets up to count leading Inserted or " " rows of current to NotModified.
    /// </summary>
    private static void ClearDeletedSpaces(IRecordSet previous, IRecordSet current, IList records, int count, int index)
    {
        //clears deleted space
        for (int i = 0; i < count; i++)
        {
            if (previous.Rows().Count - 1 >= 0 && (previous.Rows()[previous.Rows().Count - 1].GetChangeType() == ChangeType.Deleted || previous.Rows()[previous.Rows().Count - 1].GetText() == " "))
            {
                previous.Rows().RemoveAt(previous.Rows().Count - 1);
            }
            else if (previous.Rows().Count == 0)
            {
                // Removes the emptied previous record, so current moves to position index - 1 in
                // records.
                records.RemoveAt(index - 1);
                break;
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < count; i++)
        {
            //if there are inserted empty space characters
            if (current.Rows()[i].GetChangeType() == ChangeType.Inserted || current.Rows()[i].GetText() == " ")
            {
                // The loop runs at most count times; the first row that is neither Inserted nor "
                // " ends it early.
                current.Rows()[i].SetChangeType(ChangeType.NotModified);
            }
            else
            {
                break;
            }
        }
    }

    #endregion
}

internal static class ContentNodeCollector
{
    /// <summary>
    /// Returns only the direct children of node that are elements or text, in document order.
    /// Comments, processing instructions, CDATA and whitespace nodes are left out, because
    /// XmlNodeType.Whitespace and SignificantWhitespace are separate node types from Text. A null
    /// node throws instead of returning an empty list.
    /// </summary>
    public static List<XmlNode> CollectContentNodes(XmlNode node)
    {
        if (node == null)
        {
            throw new ArgumentNullException("node");
        }

        List<XmlNode> result = new List<XmlNode>();

        foreach (XmlNode child in node.ChildNodes)
        {
            switch (child.NodeType)
            {
                case XmlNodeType.Element:
                case XmlNodeType.Text:
                    result.Add(child);
                    break;
            }
        }

        return result;
    }
}

/// <summary>
/// Wrapper for a string object.
/// </summary>
internal sealed class Utf8StringObject : NamedValue
{
    #region Fields

    private readonly string value;
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Constructor from string.
    /// </summary>
    public Utf8StringObject(string str)
    {
        if (str == null)
        {
            throw new ArgumentNullException("str");
        }

        // The null check above means value is never null, which Text, GetOctets and IsEqualTo rely
        // on.
        value = str;
    }

    #endregion

    #region Methods

    /// <summary>
    /// A null obj returns null and a Utf8StringObject is returned as itself. Any other type throws
    /// ArgumentException naming that type.
    /// </summary>
    public static Utf8StringObject GetInstance(object obj)
    {
        if (obj == null || obj is Utf8StringObject)
        {
            return (Utf8StringObject)obj;
        }

        throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
    }

    /// <summary>
    /// An explicit tag, or a base object that is already this type, is handed to GetInstance, which
    /// throws for any other type. Otherwise the base object is cast to DerOctets2, and that cast
    /// throws InvalidCastException if it is some other type.
    /// </summary>
    public static Utf8StringObject GetInstance(Asn1TaggedObject taggedObject, bool isExplicit)
    {
        PdfObject baseObject = taggedObject.GetBaseObject();

        if (isExplicit || baseObject is Utf8StringObject)
        {
            return GetInstance(baseObject);
        }

        return new Utf8StringObject(((DerOctets2)baseObject).GetEncoded());
    }

    /// <summary>
    /// return the passed in value as a string.
    /// </summary>
    /// <returns>
    /// the passed in value.
    /// </returns>
    public override string Text()
    {
        return value;
    }

    /// <summary>
    /// Converts the string to ASCII encoded bytes.
    /// </summary>
    public byte[] GetOctets()
    {
        // The bytes come from TextEncodingHelper.AsciiStringToBytes applied to value.
        return TextEncodingHelper.AsciiStringToBytes(value);
    }

    internal override void WriteTo(Asn1OutputStream output)
    {
        // Writes GetOctets under the fixed tag number 27 used by this type.
        output.WriteEncoded(27, GetOctets());
    }

    protected override bool IsEqualTo(PdfObject other)
    {
        Utf8StringObject that = other as Utf8StringObject;

        if (that == null)
        {
            return false;
        }

        // Equality is an ordinal string comparison of the stored values; an object of any other
        // type is never equal.
        return value.Equals(that.value);
    }

    #endregion

}

/// <summary>
/// JSON converter
/// </summary>
internal sealed class JsonSpreadsheetSaver : ConversionJob
{
    #region Public Properties

    /// <summary>
    /// Gets convert capabilities.
    /// </summary>
    public static new readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(FileType.GetAll<SpreadsheetFileType>(), new FileType[] { WebFileType.Json });

    #endregion

    #region Methods

    /// <summary>
    /// Performs actual document saving.
    /// </summary>
    /// <param name="document">Document.</param>
    /// <param name="stream">Stream.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <exception cref="NotSupportedException">Saving complete document is not supported.</exception>
    protected override void WriteOutput(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
    {
        // A workbook with more than one worksheet cannot be written as a whole, so only
        // single-sheet workbooks continue, and they are written as page 1.
        if (((WorkbookProcessor)document).GetWorkbook().Worksheets.Count > 1)
        {
            throw new NotSupportedException("Saving complete document is not supported");
        }
        this.WriteOutputPage(document, stream, 1, cancellationToken);
    }

    /// <summary>
    /// Performs actual document saving.
    /// </summary>
    /// <param name="document">Document.</param>
    /// <param name="stream">Stream.</param>
    /// <param name="pageNumber">Page number.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        WorkbookProcessor w = (WorkbookProcessor)document;
        // pageNumber is 1-based, so page 1 maps to worksheet index 0.
        Aspose.Cells.Cells cells = w.GetWorkbook().Worksheets[pageNumber - 1].Cells;
        Aspose.Cells.Utility.ExportRangeToJsonOptions options = new Aspose.Cells.Utility.ExportRangeToJsonOptions();
        // The exported range starts at cell (0, 0) and spans MaxDataRow + 1 rows by MaxDataColumn
        // + 1 columns, because those Aspose.Cells values are zero-based indexes of the last data
        // row and column. Example: data up to row index 9 and column index 3 exports 10 by 4
        // cells.
        string output = Aspose.Cells.Utility.JsonUtility.ExportRangeToJson(w.GetWorkbook().Worksheets[pageNumber - 1].Cells.CreateRange(0, 0, cells.MaxDataRow + 1, cells.MaxDataColumn + 1), options);
        // Encoding.UTF8.GetBytes writes no byte-order mark. The bytes go to the stream at its
        // current position, and the stream is neither flushed nor closed here.
        byte[] outBytes = Encoding.UTF8.GetBytes(output);
        stream.Write(outBytes, 0, outBytes.Length);
    }
    #endregion
}

/// <summary>
/// This class represents a single file/folder unit in an archive.
/// </summary>
internal sealed class ArchiveEntryInfo : ArchiveEntryBase
{
    #region Fields

    private readonly string path;
    private readonly bool isDirectory;
    private readonly DocumentFormat format;
    private readonly IArchiveFileEntry entry;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ArchiveEntryInfo" /> class.
    /// </summary>
    public ArchiveEntryInfo(IArchiveFileEntry entry, DocumentFormat format)
    {
        // The format decides which concrete entry type is expected. If entry is of a different
        // type, path stays null and isDirectory stays false.
        this.entry = entry;
        this.format = format;

        switch (format)
        {
            case DocumentFormat.SevenZip:
                SevenZipArchiveEntry sevenZipEntry = entry as SevenZipArchiveEntry;
                if (sevenZipEntry != null)
                {
                    path = sevenZipEntry.Name;
                    isDirectory = sevenZipEntry.IsDirectory;
                }
                break;
            case DocumentFormat.Tar:
                TarEntry tarEntry = entry as TarEntry;
                if (tarEntry != null)
                {
                    path = tarEntry.Name;
                    isDirectory = tarEntry.IsDirectory;
                }
                break;
            case DocumentFormat.Rar:
                RarArchiveEntry rarEntry = entry as RarArchiveEntry;
                if (rarEntry != null)
                {
                    path = rarEntry.Name;
                    isDirectory = rarEntry.IsDirectory;
                }
                break;
            case DocumentFormat.TarGz:
                GzipArchive gzipArchive = entry as GzipArchive;
                if (gzipArchive != null)
                {
                    // A gzip entry with a null or empty name gets a new random GUID string, so
                    // each construction yields a different path.
                    path = string.IsNullOrEmpty(gzipArchive.Name) ? Guid.NewGuid().ToString() : gzipArchive.Name;
                    isDirectory = false;
                }
                break;
            case DocumentFormat.TarBz2:
                if (entry is Bzip2Archive)
                {
                    // A bzip2 entry always gets a random GUID path and is treated as a single
                    // file.
                    path = Guid.NewGuid().ToString();
                    isDirectory = false;
                }
                break;
            default:
                // Every format not listed above is read through ArchiveEntry.
                ArchiveEntry archiveEntry = entry as ArchiveEntry;
                if (archiveEntry != null)
                {
                    path = archiveEntry.Name;
                    isDirectory = archiveEntry.IsDirectory;
                }
                break;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets file/folder internal path in archive.
    /// </summary>
    public string Path()
    {
        return path;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is directory.
    /// </summary>
    public bool IsDirectory()
    {
        return isDirectory;
    }

    /// <summary>
    /// Gets the type of the archive.
    /// </summary>
    public DocumentFormat Format()
    {
        return format;
    }

    /// <summary>
    /// Gets file/folder instance in archive.
    /// </summary>
    public IArchiveFileEntry Entry()
    {
        return entry;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Unpacks the file item to a stream.
    /// </summary>
    public void Extract(Stream stream)
    {
        // Uses the same format-to-type dispatch as the constructor. If the entry's type does not
        // match the format, nothing is written and no exception is raised.
        switch (Format())
        {
            case DocumentFormat.SevenZip:
                SevenZipArchiveEntry sevenZipEntry = Entry() as SevenZipArchiveEntry;
                if (sevenZipEntry != null)
                {
                    sevenZipEntry.Extract(stream);
                }
                break;
            case DocumentFormat.Tar:
                TarEntry tarEntry = Entry() as TarEntry;
                if (tarEntry != null)
                {
                    tarEntry.Extract(stream);
                }
                break;
            case DocumentFormat.Rar:
                RarArchiveEntry rarEntry = Entry() as RarArchiveEntry;
                if (rarEntry != null)
                {
                    rarEntry.Extract(stream);
                }
                break;
            case DocumentFormat.TarGz:
                GzipArchive gzipArchive = Entry() as GzipArchive;
                if (gzipArchive != null)
                {
                    gzipArchive.Extract(stream);
                }
                break;
            case DocumentFormat.TarBz2:
                Bzip2Archive bzip2Archive = Entry() as Bzip2Archive;
                if (bzip2Archive != null)
                {
                    bzip2Archive.Extract(stream);
                }
                break;
            default:
                ArchiveEntry archiveEntry = Entry() as ArchiveEntry;
                if (archiveEntry != null)
                {
                    archiveEntry.Extract(stream);
                }
                break;
        }
    }

    #endregion
}

/// <summary>
/// Represents annotation signature in form fields
/// </summary>
internal sealed partial class TextFieldSignature : FormFieldSignature
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string text;

    /// <summary>
    /// Returns signature destination URL
    /// </summary>
    /// <returns>Returns signature destination URL</returns>
    public string GetText()
    {
        return text;
    }
    /// <summary>
    /// Sets signature destination URL
    /// </summary>
    /// <param name="value">Signature URL</param>
    public void SetText(string value)
    {
        text = value;
    }

    public override bool Equals(object obj)
    {
        // Base equality is checked first; only then must obj also be a TextFieldSignature with an
        // ordinally equal text.
        bool equals = base.Equals(obj);
        if (equals)
        {
            TextFieldSignature that = obj as TextFieldSignature;
            equals = that != null;
            if (equals)
                equals = this.GetText() == that.GetText();
        }

        return equals;
    }

    public override int GetHashCode()
    {
        // Hashes from base state only. Objects that are equal here are also equal under
        // base.Equals, so they still share a hash.
        return base.GetHashCode();
    }

    /// <summary>
    /// Returns cloned URI signature object
    /// </summary>
    /// <returns>Returns cloned URI signature object</returns>
    public override object Clone()
    {
        // Copies the shared properties through CopyProperties, then sets the text separately.
        TextFieldSignature clone = new TextFieldSignature(Name);
        this.CopyProperties(this, clone);
        clone.SetText(this.GetText());
        return clone;
    }

    /// <summary>
    /// Get operation value string
    /// </summary>
    /// <returns>Operation value string</returns>
    protected override object GetValue()
    {
        return this.GetText();
    }

    /// <summary>
    /// Sets operation value from string
    /// </summary>
    /// <param name="value">Operation value string</param>
    protected override void SetValue(object value)
    {
        // A null value is ignored and the current text is kept. Any other value is converted with
        // ToString and trimmed, so "  abc " becomes "abc".
        if (value != null)
        {
            this.SetText(value.ToString().Trim());
        }
    }

    /// <summary>
    /// Returns button field with an action associated with annotation
    /// </summary>
    /// <param name="options">Signature options</param>
    /// <param name="page">Form field page</param>
    /// <param name="rectangle">Form field rectangle</param>
    /// <param name="imageIndex">Signature image index</param>
    /// <returns>Returns button field with an action</returns>
    internal override Field CreateField(SignOptions options, Page page, Rectangle rectangle, int imageIndex)
    {
        ButtonField signatureField = new ButtonField(page, rectangle);
        // The numbered name built from the page number and image index is used as the field's
        // Name, Value and PartialName alike.
        string fieldFullName = GetNumberedName(page.Number, imageIndex);
        signatureField.Name = fieldFullName;
        signatureField.Value = fieldFullName;
        signatureField.PartialName = fieldFullName;
        GoToURIAction uriAction = new GoToURIAction(this.GetText());
        // Pressing the button runs a GoToURIAction built from the current text.
        signatureField.Actions.OnPressMouseBtn = uriAction;
        return signatureField;
    }
}

internal class ThresholdSegmenter
    : IRenderEngine
{
    #region Fields
    private int start;
    private double sum;
    private int index;
    private double threshold;
    private List<LineLayout> lines;
    private IList<IMeasure> items;
    #endregion

    #region Methods
    /// <summary>
    /// Splits items into consecutive lines and re-reads the threshold from measurable before each
    /// line. Every outer pass consumes at least one item, because AccumulateUntilBoundary always
    /// advances index while items remain, so each line is non-empty and the loop ends. Example with
    /// threshold 6 over Intermediate(2), an item of another kind (3), Intermediate(4), End(1): the
    /// first line covers [0, 3) and the second covers [3, 4).
    /// </summary>
    public IList<LineLayout> Segment(IList<IMeasure> items, IMeasurable measurable)
    {
        Initialize(items);

        while (index < this.items.Count)
        {
            threshold = measurable.GetMeasure();
            if (!AccumulateUntilBoundary())
            {
                if (!AccumulateWithinThreshold())
                {
                    AccumulateSimpleItems();
                }
            }

            AddLine();
        }
        return lines;
    }

    /// <summary>
    /// Resets all shared cursor state, so one instance can segment several lists in turn.
    /// </summary>
    protected void Initialize(IList<IMeasure> items)
    {
        lines = new List<LineLayout>();

        this.items = items;
        start = 0;
        index = 0;
        sum = 0;
    }

    private void AddLine()
    {
        // The segment spans items from start up to index, and index then becomes the next start.
        ListSegment<IMeasure> segment = new ListSegment<IMeasure>(items);
        segment.SetOffset(start);
        segment.SetEnd(index);

        LineLayout line = new LineLayout(segment);

        lines.Add(line);
        start = index;
        // The running length restarts at zero for every line.
        sum = 0;
    }

    /// <summary>
    /// Adds the lengths of Intermediate items and consumes the first item that is not Intermediate,
    /// adding its length too. It returns true only when that item is End. Reaching the end of the
    /// list returns false.
    /// </summary>
    [MarkerAttribute2(true)]
    protected virtual bool AccumulateUntilBoundary()
    {
        while (index < items.Count)
        {
            IMeasure item = items[GetIndex()];
            sum += item.GetLength();

            if (item.Alignment() == ItemKind2.End)
            {
                index++;
                return true;
            }

            if (item.Alignment() != ItemKind2.Intermediate)
            {
                index++;
                return false;
            }

            index++;
        }
        return false;
    }

    /// <summary>
    /// Adds items while the running sum stays within the threshold. An End item is consumed without
    /// adding its length and returns true. The first item that would overflow is left unconsumed
    /// and returns false.
    /// </summary>
    protected virtual bool AccumulateWithinThreshold()
    {
        while (index < items.Count)
        {
            IMeasure item = items[GetIndex()];
            if (item.Alignment() == ItemKind2.End)
            {
                index++;
                return true;
            }

            if (ExceedsThreshold(item.GetLength()))
            {
                return false;
            }

            sum += item.GetLength();
            index++;
        }
        return false;
    }

    /// <summary>
    /// Takes the remaining Intermediate items regardless of the threshold and stops, without
    /// consuming it, at the first item that is not Intermediate.
    /// </summary>
    protected virtual void AccumulateSimpleItems()
    {
        for (; index < items.Count; index++)
        {
            IMeasure item = items[GetIndex()];
            if (item.Alignment() != ItemKind2.Intermediate)
            {
                break;
            }

            sum += item.GetLength();
        }
    }

    protected virtual bool ExceedsThreshold(double length)
    {
        // The comparison is strict, so a line may reach the threshold exactly: a sum of 4 plus a
        // length of 2 against a threshold of 6 still fits.
        return sum + length > threshold;
    }

    protected double GetSum()
    {
        return sum;
    }

    protected void SetSum(double value)
    {
        sum = value;
    }

    protected int GetIndex()
    {
        return index;
    }

    protected void SetIndex(int value)
    {
        index = value;
    }

    protected double GetThreshold()
    {
        return threshold;
    }

    protected void SetThreshold(double value)
    {
        threshold = value;
    }

    protected IList<IMeasure> GetItems()
    {
        return items;
    }
    #endregion
}

/// <summary>
/// Holds converter settings.
/// </summary>
internal sealed class ConversionSettingsHolder : IConvertProcessor
{
    #region Fields

    private readonly GalnoRas.Conversion.ConverterSettings settings;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ConversionSettingsHolder" /> class.
    /// </summary>
    /// <param name="settings">The settings.</param>
    public ConversionSettingsHolder(ConverterSettings settings)
    {
        this.settings = settings;
    }

    #endregion
}

/// <summary>
/// Represents image preview page, which is created from a word-processing document using ZenbeMex
/// </summary>
internal sealed class WordPagePreviewer : PreviewPageRenderer
{
    #region Fields

    private readonly AW.Document document;
    private readonly SaveFormat saveFormat;
    #endregion


    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="WordPagePreviewer" /> class.
    /// </summary>
    /// <param name="options">The preview options.</param>
    /// <param name="document">The document.</param>
    public WordPagePreviewer(PreviewOptions options, AW.Document document) : base(options)
    {
        this.document = document;
        // BMP is the default, PNG maps to Png, and any other format maps to Jpeg.
        saveFormat = SaveFormat.Bmp;
        if (options.PreviewFormat != PreviewOptions.PreviewFormats.BMP)
            saveFormat = options.PreviewFormat == PreviewOptions.PreviewFormats.PNG ? SaveFormat.Png : SaveFormat.Jpeg;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Renders document page to the preview image format and copies it to output stream
    /// </summary>
    /// <param name="pageNumber">Page number</param>
    /// <param name="outPageStream">Output stream.</param>
    protected override void RenderPage(int pageNumber, Stream outPageStream)
    {
        // pageNumber is 1-based, while ZenbeMex page indexes start at 0.
        Size pageSize = document.GetPageInfo(pageNumber - 1).GetSizeInPixels(1, 300);
        ImageSaveOptions opt = new ImageSaveOptions(saveFormat);
        opt.Scale = 1f;
        // The page size is measured at scale 1 and 300 DPI, so resolution = 300 × target / pixels.
        // Example: a page 2480 pixels wide with a requested width of 1240 renders at 150 DPI,
        // which is 1240 pixels. Width and height are scaled separately, so the aspect ratio
        // follows the requested size.
        opt.HorizontalResolution = 300f * this.GetOptions().Width / pageSize.Width;
        opt.VerticalResolution = 300f * this.GetOptions().Height / pageSize.Height;
        // Limits the save to the one requested page, with its zero-based index.
        opt.PageSet = new PageSet(pageNumber - 1);
        document.Save(outPageStream, opt);
    }

    #endregion
}
