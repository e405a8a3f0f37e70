/*
 * Mixes several helpers: a wildcard selector value, a workbook pass that reads or strips cell
 * comments, an adapter from a .NET Encoding to TextEncoding, a conversion pipeline to web formats,
 * a file-size search filter with two serialized forms, a CBC block cipher mode, and an exporter
 * that strips annotation markup from a Word document before saving it. The types do not call one
 * another. The exporter is the only multi-step flow: it loads a document, removes annotation
 * artifacts for the current version, rewrites the version variables and saves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;
using GalnoRas.Conversion.FileTypes;
using AnnotationBase = GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase;
using AnnotationType = GalnoRas.Annotation.Options.AnnotationType;
using CellsComment = Aspose.Cells.Comment;
using DocumentFilter = GalnoRas.Search.Options.DocumentFilter;
using SpreadsheetComment = GalnoRas.Metadata.Formats.Document.SpreadsheetComment;
using VersionsList = GalnoRas.Annotation.Models.VersionsList;
using Worksheet = Aspose.Cells.Worksheet;
/// <summary>
/// A stateless wildcard whose identifier is "*" and whose link is PackedQuad.Any. Whether it equals
/// another link is decided entirely by SelectorEqualityComparer.
/// </summary>
internal struct Wildcard2 : IIdentifierItem, IEquatableLink, IEquatable<IEquatableLink> {
    public string Identifier {
        get { return "*"; }
    }
    public PackedQuad Link {
        get { return PackedQuad.Any; }
    }
    public bool Equals(IEquatableLink other) {
        SelectorEqualityComparer comparer = new SelectorEqualityComparer();
        return comparer.Equals(this, other);
    }
    /// <summary>
    /// The as cast turns any object that is not an IEquatableLink into null before the typed
    /// overload runs.
    /// </summary>
    public override bool Equals(object obj) {
        return Equals(obj as IEquatableLink);
    }
    /// <summary>
    /// The struct holds no fields, so a constant hash is consistent with equality; every instance
    /// hashes the same.
    /// </summary>
    public override int GetHashCode() {
        return 0;
    }
    public override string ToString() {
        return "*";
    }
}
/// <summary>
/// Operates on the workbook held in the processor context. Run deletes the comments from every
/// worksheet, so GetComments only finds comments if it is called before Run.
/// </summary>
internal sealed class SpreadsheetCommentReader : ProcessorBase3 {
    private readonly SpreadsheetCommentFactory commentFactory;
    public SpreadsheetCommentReader(WorkbookDocument2 document) : base(document) {
        commentFactory = new SpreadsheetCommentFactory();
    }
    public override void Run() {
        foreach (Worksheet worksheet in GetContext().GetValue().Worksheets) {
            worksheet.ClearComments();
        }
    }
    /// <summary>
    /// Converts each comment on each worksheet through the factory. A comment whose conversion
    /// throws is logged and skipped, so one bad comment does not stop the rest; the log line
    /// carries no exception details.
    /// </summary>
    public SpreadsheetComment[] GetComments() {
        List<SpreadsheetComment> comments = new List<SpreadsheetComment>();
        foreach (Worksheet worksheet in GetContext().GetValue().Worksheets) {
            foreach (CellsComment comment in worksheet.Comments) {
                try {
                    comments.Add(commentFactory.Create(comment, worksheet));
                } catch {
                    GalnoRas.Metadata.Logging.Logging.LogWarning("Get SpreadsheetComment Error:");
                }
            }
        }
        // The result is null rather than an empty array, both for a workbook without comments and
        // when every conversion failed, so callers must check for null.
        return (comments.Count > 0 ? comments.ToArray() : null);
    }
}
internal sealed class EncodingAdapter : TextEncoding {
    private readonly Encoding encoding;
    public EncodingAdapter(Encoding encoding) {
        this.encoding = encoding;
    }
    public override string DecodeBytes(byte[] bytes) {
        return encoding.GetString(bytes);
    }
    /// <summary>
    /// Turns the code point into its string form, which may be a surrogate pair, and counts the
    /// bytes the wrapped encoding needs for it. Under UTF-8, 0x41 gives 1 and 0x20AC gives 3.
    /// </summary>
    public override int ReadCount(int codePoint) {
        return encoding.GetByteCount(CodePoints.FromCodePoint(codePoint));
    }
    /// <summary>
    /// Delegates to DecodeBytes so both decoding entry points use the same encoding.GetString call.
    /// </summary>
    public override string GetString(byte[] bytes) {
        return DecodeBytes(bytes);
    }
}
internal sealed class ConvertibleFormats : ConversionPipeline3 {
    /// <summary>
    /// Pairs the PDF source types, filtered through ExcludedSourceTypes, with the four web targets
    /// listed here.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedSourceTypes), new FileType[] {
        WebFileType.Htm,
        WebFileType.Html,
        WebFileType.Mhtml,
        WebFileType.Mht
    });
    protected override IEnumerable<IConvertProcessor> GetTargets() {
        yield return new PdfConversionPreprocessor();
    }
    /// <summary>
    /// Both processors receive the settings from the same GetConverterSettings call, yielded
    /// trimmer first.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetProcessors() {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder(GetConverterSettings());
    }
    protected override IEnumerable<IConvertProcessor> GetItems() {
        return ConverterSteps.GetConverterSteps(GetConverterSettings());
    }
}
/// <summary>
/// An upper bound on file size: a file matches when its length is at most maxLength. With a bound
/// of 1024, a 1024-byte file matches and a 1025-byte file does not.
/// </summary>
internal sealed class FileLengthFilter : DocumentFilter {
    private readonly long maxLength;
    public FileLengthFilter(long maxLength) {
        this.maxLength = maxLength;
    }
    /// <summary>
    /// Reads only the variable-length bound, so the caller must already have consumed the filter
    /// kind that Save writes first.
    /// </summary>
    internal FileLengthFilter(Stream stream) {
        maxLength = BinarySerializer.ReadVarLong(stream);
    }
    internal override FileFilterKind GetFilterType() {
        return FileFilterKind.FileLengthUpperBoundFilter;
    }
    internal override bool MatchesFile(FileInfo file) {
        return maxLength >= file.Length;
    }
    /// <summary>
    /// The filter can only test files on disk, so every call against an indexed document throws.
    /// </summary>
    internal override bool MatchesDocument(SearchIndex4 index, string path) {
        throw new NotSupportedException();
    }
    /// <summary>
    /// This codec form is a tag byte 9 followed by a fixed eight-byte bound. Create reads just the
    /// Int64, so it expects the reader to be past the tag byte.
    /// </summary>
    internal override void Accept(BinaryStreamCodec codec) {
        codec.WriteByte((byte)9);
        codec.WriteInt64(maxLength);
    }
    internal override void Save(Stream stream) {
        BinarySerializer.WriteVarInt((int)GetFilterType(), stream);
        BinarySerializer.WriteVarLong(maxLength, stream);
    }
    internal static DocumentFilter Create(DocumentFilterReader reader) {
        return new FileLengthFilter(reader.GetCodec().ReadInt64());
    }
    /// <summary>
    /// Two filters are equivalent only when both are length filters with the same bound.
    /// </summary>
    internal override bool IsEquivalentTo(DocumentFilter filter) {
        if (!(filter is FileLengthFilter other)) {
            return false;
        }
        return maxLength == other.maxLength;
    }
    public override string ToString() {
        return "(File length upper bound: " + maxLength.ToString((IFormatProvider)CultureInfo.CurrentCulture) + ")";
    }
}
/// <summary>
/// Cipher-block chaining over an inner block cipher. chainBlock holds the IV or the previous
/// ciphertext block, and each Process call handles exactly one block.
/// </summary>
internal sealed class CbcBlockMode : ICipher {
    private byte[] iv;
    private byte[] chainBlock;
    private byte[] nextChainBlock;
    private int blockSize;
    private ICipher cipher;
    private bool encrypting;
    public CbcBlockMode(ICipher cipher) {
        this.cipher = cipher;
        blockSize = cipher.BlockSize();
        iv = new byte[blockSize];
        chainBlock = new byte[blockSize];
        nextChainBlock = new byte[blockSize];
    }
    public ICipher GetInnerCipher() {
        return cipher;
    }
    /// <summary>
    /// An IV must match the block size: with a 16-byte block, an 8-byte IV throws. Without
    /// ParametersWithIv, the previously stored IV is kept, which is all zeros on a fresh instance.
    /// Reset copies the IV into the chain before the inner cipher is initialized.
    /// </summary>
    public void Initialize(bool forEncryption, ICipherParameters parameters) {
        encrypting = forEncryption;
        if (parameters is ParametersWithIv parametersWithIv) {
            byte[] initialVector = parametersWithIv.GetIv();
            if (initialVector.Length != blockSize) {
                throw new ArgumentException("initialisation vector must be the same length as block size");
            }
            Array.Copy(initialVector, 0, iv, 0, initialVector.Length);
            parameters = parametersWithIv.GetParameters();
        }
        Reset();
        cipher.Initialize(encrypting, parameters);
    }
    public string Algorithm {
        get { return cipher.Algorithm + "/CBC"; }
    }
    public bool IsReusable {
        get { return false; }
    }
    public int BlockSize() {
        return cipher.BlockSize();
    }
    public int Process(byte[] input, int inputOffset, byte[] output, int outputOffset) {
        if (encrypting) {
            return EncryptBlock(input, inputOffset, output, outputOffset);
        }
        return DecryptBlock(input, inputOffset, output, outputOffset);
    }
    public void Reset() {
        Array.Copy(iv, 0, chainBlock, 0, iv.Length);
        Array.Clear(nextChainBlock, 0, nextChainBlock.Length);
        cipher.Reset();
    }
    /// <summary>
    /// XORs the plaintext into chainBlock in place and encrypts the result. The ciphertext is then
    /// copied back as the chain for the next block; this assumes the inner cipher wrote a full
    /// block.
    /// </summary>
    private int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset) {
        if (inputOffset + blockSize > input.Length) {
            throw new DataLengthException("input buffer too short");
        }
        for (int i = 0; i < blockSize; i++) {
            chainBlock[i] ^= input[inputOffset + i];
        }
        int result = cipher.Process(chainBlock, 0, output, outputOffset);
        Array.Copy(output, outputOffset, chainBlock, 0, chainBlock.Length);
        return result;
    }
    /// <summary>
    /// The ciphertext is saved before decryption because input and output may be the same buffer.
    /// After the XOR with the previous chain, swapping the two arrays makes the saved ciphertext
    /// the new chain without allocating.
    /// </summary>
    private int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset) {
        if (inputOffset + blockSize > input.Length) {
            throw new DataLengthException("input buffer too short");
        }
        Array.Copy(input, inputOffset, nextChainBlock, 0, blockSize);
        int result = cipher.Process(input, inputOffset, output, outputOffset);
        for (int i = 0; i < blockSize; i++) {
            output[outputOffset + i] ^= chainBlock[i];
        }
        byte[] swap = chainBlock;
        chainBlock = nextChainBlock;
        nextChainBlock = swap;
        return result;
    }
}
/// <summary>
/// Writes an annotated Word document back with the annotations of the selected version removed.
/// </summary>
internal sealed class WordAnnotationExporter : IVersionSaver {
    private readonly CultureInfo culture;
    private readonly ICultureFormatter formatter;
    public WordAnnotationExporter(CultureInfo culture, ICultureFormatter formatter) {
        this.culture = culture;
        this.formatter = formatter;
    }
    /// <summary>
    /// Order matters: RemoveReplacementsAndLinks takes replacement and link annotations out of the
    /// list, so the markup and shape steps only see the remaining annotations.
    /// </summary>
    public void SaveVersion(GalnoRas.Annotation.Document document, Stream output, VersionsList versions) {
        Document wordDocument = DocumentLoader6.LoadFromAnnotation(document);
        List<AnnotationBase> annotations = versions.GetVersion(versions.Version);
        RemoveReplacementsAndLinks(wordDocument, annotations);
        ClearTextMarkup(wordDocument, annotations);
        RemoveCommentsAndShapes(wordDocument, annotations);
        versions.Version = versions.GetLastVersionKey();
        WriteVersions(wordDocument, versions);
        SaveFormat saveFormat;
        try {
            // If the original load format has no save-format mapping and the lookup throws, the
            // document is saved as Docx.
            saveFormat = FileFormatUtil.LoadFormatToSaveFormat(wordDocument.OriginalLoadFormat);
        } catch {
            saveFormat = SaveFormat.Docx;
        }
        wordDocument.Save(output, saveFormat);
    }
    private void WriteVersions(Document document, VersionsList versions) {
        // Removes GalnoRas.Annotation_0, _1, and so on, stopping at the first missing index, so
        // variables beyond a gap stay in the document.
        for (int i = 0; document.Variables.Contains("GalnoRas.Annotation_" + i.ToString()); i++) {
            document.Variables.Remove("GalnoRas.Annotation_" + i.ToString());
        }
        for (int i = 0; document.Variables.Contains("GalnoRas.Annotation_Versions_" + i.ToString()); i++) {
            document.Variables.Remove("GalnoRas.Annotation_Versions_" + i.ToString());
        }
        // Clearing the old indexed variables first prevents stale higher-index entries from
        // surviving when the new set is shorter.
        VersionsVariableWriter.GetInstance().WriteVersions(document, versions);
    }
    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited; the collected list
    /// therefore ends up in reverse order. Bookmarks are named "bk_" plus the id with '-' turned
    /// into '_', so "a-b" becomes "bk_a_b". A saved prior state is restored; otherwise only the
    /// nearby comment is deleted.
    /// </summary>
    private void RemoveReplacementsAndLinks(Document document, List<AnnotationBase> annotations) {
        List<AnnotationBase> list = new List<AnnotationBase>();
        for (int i = annotations.Count - 1; i >= 0; i--) {
            AnnotationBase annotation = annotations[i];
            if (annotation.Type == AnnotationType.TextReplacement || annotation.Type == AnnotationType.Link) {
                list.Add(annotation);
                annotations.RemoveAt(i);
            }
        }
        foreach (AnnotationBase item in list) {
            Bookmark bookmark = document.Range.Bookmarks["bk_" + item.Id.ToString().Replace('-', '_')];
            if (bookmark != null) {
                if (item.StateBeforeAnnotation != null) {
                    DocumentAnnotationWriter.ReplaceAnnotationWithSavedState(document, item);
                } else {
                    int? commentId = DocumentAnnotationWriter.GetCommentIdNearBookmark(bookmark);
                    if (commentId.HasValue) {
                        DocumentAnnotationWriter.RemoveCommentById(document, commentId.Value);
                    }
                }
                document.Range.Bookmarks["bk_" + item.Id.ToString().Replace('-', '_')].Remove();
            }
        }
    }
    /// <summary>
    /// The nearby comment id is read before the bookmark is removed, since the lookup starts from
    /// the bookmark. Names are processed in reverse annotation order. A trailing comments-page
    /// section is dropped at the end.
    /// </summary>
    private void ClearTextMarkup(Document document, List<AnnotationBase> annotations) {
        List<string> list = new List<string>();
        Dictionary<string, AnnotationBase> dictionary = new Dictionary<string, AnnotationBase>();
        CollectMarkupBookmarks(dictionary, list, annotations);
        list.Reverse();
        BookmarkCollection bookmarks = document.Range.Bookmarks;
        foreach (string item in list) {
            Bookmark bookmark = bookmarks[item];
            if (bookmark != null) {
                int? commentId = DocumentAnnotationWriter.GetCommentIdNearBookmark(bookmark);
                ClearBookmarkFormatting(item, bookmark, dictionary);
                bookmark.Remove();
                if (commentId.HasValue) {
                    DocumentAnnotationWriter.RemoveCommentById(document, commentId.Value);
                }
            }
        }
        Section lastSection = document.LastSection;
        if (DocumentAnnotationWriter.IsCommentsPage(lastSection)) {
            lastSection.Remove();
        }
    }
    /// <summary>
    /// Only markup annotations are collected. A duplicate id lists the name twice while the
    /// dictionary keeps the later annotation.
    /// </summary>
    private void CollectMarkupBookmarks(Dictionary<string, AnnotationBase> annotationsByBookmark, List<string> bookmarkNames, List<AnnotationBase> annotations) {
        foreach (AnnotationBase annotation in annotations) {
            if (!AnnotationFilters.IsMarkupAnnotation(annotation)) {
                continue;
            }
            string name = "bk_" + annotation.Id.ToString().Replace('-', '_');
            bookmarkNames.Add(name);
            annotationsByBookmark[name] = annotation;
        }
    }
    /// <summary>
    /// started persists across paragraphs, so a range spanning several paragraphs is cleared from
    /// the node after the bookmark start through the node before its end, inclusive. If the start
    /// node is not inside a paragraph, nothing is cleared. If the end is never met, the walk
    /// continues until no paragraph follows.
    /// </summary>
    private void ClearBookmarkFormatting(string bookmarkName, Bookmark bookmark, Dictionary<string, AnnotationBase> annotationsByBookmark) {
        Node startNode = bookmark.BookmarkStart.NextSibling;
        Node endNode = bookmark.BookmarkEnd.PreviousSibling;
        AnnotationType type = annotationsByBookmark[bookmarkName].Type;
        Paragraph paragraph = startNode.ParentNode as Paragraph;
        bool started = false;
        for (bool finished = false; !finished && paragraph != null; paragraph = DocumentAnnotationWriter.GetParagraphAfterNode(paragraph)) {
            foreach (Node node in AnnotationWordsHelper.GetAllChildNodes(paragraph)) {
                if (node == startNode) {
                    started = true;
                }
                if (started) {
                    if (node is Run run) {
                        ClearFormatting(type, run.Font);
                    }
                    if (node is Footnote footnote) {
                        ClearFormatting(type, footnote.Font);
                    }
                    if (node == endNode) {
                        finished = true;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Highlight and redaction share one reset, as do underline and squiggly; other types leave the
    /// font unchanged.
    /// </summary>
    private void ClearFormatting(AnnotationType type, Font font) {
        switch (type) {
            case AnnotationType.TextHighlight:
            case AnnotationType.TextRedaction:
                font.HighlightColor = System.Drawing.Color.Empty;
                return;
            case AnnotationType.TextStrikeout:
                font.StrikeThrough = false;
                return;
            case AnnotationType.TextUnderline:
                font.Underline = Underline.None;
                return;
            case AnnotationType.TextSquiggly:
                font.Underline = Underline.None;
                return;
        }
    }
    /// <summary>
    /// Every comment in the document is removed. Shapes and group shapes are removed only when
    /// named "sh_" plus the id of an annotation still in the list.
    /// </summary>
    private void RemoveCommentsAndShapes(Document document, List<AnnotationBase> annotations) {
        List<string> list = new List<string>();
        foreach (AnnotationBase item in annotations) {
            list.Add("sh_" + item.Id.ToString().Replace('-', '_'));
        }
        foreach (Comment comment in document.GetChildNodes(NodeType.Comment, true)) {
            comment.Remove();
        }
        foreach (Shape shape in document.GetChildNodes(NodeType.Shape, true)) {
            if (list.Contains(shape.Name)) {
                shape.Remove();
            }
        }
        foreach (GroupShape groupShape in document.GetChildNodes(NodeType.GroupShape, true)) {
            if (list.Contains(groupShape.Name)) {
                groupShape.Remove();
            }
        }
    }
}
