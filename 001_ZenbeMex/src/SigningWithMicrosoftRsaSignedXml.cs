/*
 * Holds several independent internal types. SignatureWriterBase fills in SignatureWriter's hooks
 * for an XML signature. It writes the object streams or digest references to them, and writes key
 * and certificate information. It builds a block from signing time, a certificate hash, issuer
 * name and serial number, and splices the signature value into the last object stream just before
 * its fixed closing text. FilterBase3, ListIndentLayout and ProgressCallbackBase are abstract
 * bases that validate or hold size, indent and progress state for subclasses. ProgressCallbackBase
 * also suppresses updates that do not raise the overall figure. EventItem,
 * PropertyOrFieldAttribute and FirstEntry are small holders; FirstEntry reads and writes a 24-byte
 * binary record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Lists;

/// <summary>
/// Subclasses still supply whatever SignatureWriter leaves abstract. The object streams are emitted
/// either raw through WriteStreams or as digest references through WriteStreamsWithOptions, and
/// ApplySignature rewrites only the last one.
/// </summary>
internal abstract class SignatureWriterBase : SignatureWriter
{
    protected SignatureWriterBase()
    {
    }

    /// <summary>
    /// Position is reset to 0 so each stream is copied from its start, wherever an earlier write or
    /// read left it.
    /// </summary>
    protected override void WriteStreams(IndentedXmlWriter w, MemoryStream[] objects)
    {
        foreach (MemoryStream objectStream in objects)
        {
            objectStream.Position = 0;
            w.WriteRawStream(objectStream, false);
        }
    }

    /// <summary>
    /// Writes the outer element, then key-value data only when the key type is not None, then a
    /// nested element holding the certificate data in Base64. Each element is opened and closed
    /// with the same lookup id, so the names match.
    /// </summary>
    protected override void WriteSignature(IndentedXmlWriter w, DigitalSignature signature)
    {
        w.WriteStartElement(StringTable2.Lookup(-2076594419));
        if (CryptoFactory2.GetKeyType(signature.GetCertificateInfo()) != KeyType.None)
        {
            WriteCertificate(w, signature.GetCertificateInfo());
        }

        w.WriteStartElement(StringTable2.Lookup(-2076594369));
        w.WriteElementString(StringTable2.Lookup(-2076596098),
            Convert.ToBase64String(CryptoFactory2.GetCertificateData(signature.GetCertificateInfo())));
        w.EndElement();
        w.WriteFullEndElementNamed(StringTable2.Lookup(-2076594419));
    }

    /// <summary>
    /// ECDSA certificates produce no key-value element at all. DSA gets the DSA parameter block,
    /// and every other key type reaches the RSA branch.
    /// </summary>
    private static void WriteCertificate(IndentedXmlWriter w, CertificateInfo2 certificate)
    {
        KeyType certificateType = CryptoFactory2.GetKeyType(certificate);
        if (certificateType == KeyType.Ecdsa)
        {
            return;
        }

        w.WriteStartElement(StringTable2.Lookup(-2076594392));
        if (certificateType == KeyType.Dsa)
        {
            WriteDsaKeyValue(w, certificate);
        }
        else
        {
            WriteRsaKeyValue(w, certificate);
        }

        w.WriteFullEndElementNamed(StringTable2.Lookup(-2076594392));
    }

    /// <summary>
    /// Writes the four parameter buffers as Base64, in the fixed order Buffer1 to Buffer4, inside
    /// one element.
    /// </summary>
    private static void WriteDsaKeyValue(IndentedXmlWriter w, CertificateInfo2 certificate)
    {
        BufferSet parameters = CryptoFactory2.GetDsaParameters(certificate);
        w.WriteStartElement(StringTable2.Lookup(-2076594343));
        w.WriteElementString(StringTable2.Lookup(-2076887290), Convert.ToBase64String(parameters.Buffer1()));
        w.WriteElementString(StringTable2.Lookup(-2076887234), Convert.ToBase64String(parameters.Buffer2()));
        w.WriteElementString(StringTable2.Lookup(-2076887858), Convert.ToBase64String(parameters.Buffer3()));
        w.WriteElementString(StringTable2.Lookup(-2076887218), Convert.ToBase64String(parameters.Buffer4()));
        w.EndElement();
    }

    /// <summary>
    /// Writes the two key parts from GetKeyA and GetKeyB, each as Base64 of its byte array.
    /// </summary>
    private static void WriteRsaKeyValue(IndentedXmlWriter w, CertificateInfo2 certificate)
    {
        HashState key = CryptoFactory2.GetRsaKey(certificate);
        w.WriteStartElement(StringTable2.Lookup(-2076594353));
        w.WriteElementString(StringTable2.Lookup(-2076594307), Convert.ToBase64String(key.GetKeyA().ToByteArray()));
        w.WriteElementString(StringTable2.Lookup(-2076594321), Convert.ToBase64String(key.GetKeyB().ToByteArray()));
        w.EndElement();
    }

    /// <summary>
    /// Writes one digest reference per object stream instead of the raw content.
    /// </summary>
    protected override void WriteStreamsWithOptions(IndentedXmlWriter w, MemoryStream[] objects,
            PackageWriter3 packageWriter, CipherId digestAlgorithm)
    {
        foreach (MemoryStream objectStream in objects)
        {
            WriteStreamReference(w, objectStream, digestAlgorithm);
        }
    }

    protected override string GetFormatName()
    {
        return StringTable2.Lookup(-2076594280);
    }

    /// <summary>
    /// Replaces only the last stream, inside the same array that is returned. An empty array makes
    /// lastIndex -1, and the indexing throws IndexOutOfRangeException.
    /// </summary>
    protected override MemoryStream[] ApplySignature(MemoryStream[] objects,
            DigitalSignature signature, byte[] signatureData)
    {
        int lastIndex = objects.Length - 1;
        objects[lastIndex] = InsertSignatureValue(objects[lastIndex], signatureData);
        return objects;
    }

    /// <summary>
    /// Splices a three-level element holding the Base64 signature into the stream just before its
    /// fixed closing text. Example: a 500-byte stream whose closing text is 20 UTF-8 bytes keeps
    /// bytes 0 to 479, then the new fragment, then those 20 bytes again.
    /// </summary>
    private static MemoryStream InsertSignatureValue(MemoryStream stream, byte[] signatureData)
    {
        byte[] manifestReferenceData = stream.ToArray();
        // Uses the byte count, not the character count, of the closing text, so the offset is
        // right for multi-byte UTF-8.
        int endOfManifestReferencesStart = manifestReferenceData.Length
                                           - Encoding.UTF8.GetByteCount(StringTable2.Lookup(-2076594297));
        // Refuses to splice unless the stream really ends with that text. A stream shorter than
        // the text gives a negative offset, which GetString rejects before any comparison.
        if (Encoding.UTF8.GetString(manifestReferenceData, endOfManifestReferencesStart,
            manifestReferenceData.Length - endOfManifestReferencesStart) != StringTable2.Lookup(-2076594297))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076594211));
        }

        // UTF8Encoding(false) asks for no byte-order mark, since these bytes go into the middle of
        // an existing stream.
        var signatureXmlWriter = new IndentedXmlWriter(new MemoryStream(), new UTF8Encoding(false), false);

        signatureXmlWriter.WriteStartElement(StringTable2.Lookup(-2076594681));
        signatureXmlWriter.WriteStartElement(StringTable2.Lookup(-2076594653));
        signatureXmlWriter.WriteStartElement(StringTable2.Lookup(-2076594618));
        signatureXmlWriter.WriteElementString(StringTable2.Lookup(-2076594590), Convert.ToBase64String(signatureData));
        signatureXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076594618));
        signatureXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076594653));
        signatureXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076594681));

        // Flushed before the base stream is read, so buffered output is included in the copied
        // bytes.
        signatureXmlWriter.FlushWriter();
        byte[] signatureExtensionBytes = ((MemoryStream)signatureXmlWriter.GetBaseStream()).ToArray();
        var extendedManifestStream = new MemoryStream();
        extendedManifestStream.Write(manifestReferenceData, 0, endOfManifestReferencesStart);
        extendedManifestStream.Write(signatureExtensionBytes, 0, signatureExtensionBytes.Length);
        extendedManifestStream.Write(Encoding.UTF8.GetBytes(StringTable2.Lookup(-2076594297)), 0,
            Encoding.UTF8.GetByteCount(StringTable2.Lookup(-2076594297)));
        // Rewound so the caller reads the rebuilt stream from its start.
        extendedManifestStream.Position = 0;

        return extendedManifestStream;
    }

    /// <summary>
    /// Builds a nested XML block in a fresh stream. It holds the formatted SignTime, a hash that
    /// BlobHasher computes from the signing certificate's RSA key object and the certificate data,
    /// and the issuer name and serial number, followed by one fixed raw line. Elements are closed
    /// innermost first with the same lookup ids used to open them, and the writer is flushed before
    /// its MemoryStream is returned.
    /// </summary>
    protected static MemoryStream BuildSignatureXml(DigitalSignature dic)
    {
        var certificateXmlWriter = new IndentedXmlWriter(new MemoryStream(), new UTF8Encoding(false), false);

        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076596085));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076594557));
        certificateXmlWriter.WriteAttribute(StringTable2.Lookup(-2076594515), StringTable2.Lookup(-2076594466));
        certificateXmlWriter.WriteAttribute(StringTable2.Lookup(-2076934697), StringTable2.Lookup(-2076594442));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076597988));
        certificateXmlWriter.WriteAttribute(StringTable2.Lookup(-2076897764), StringTable2.Lookup(-2076597958));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076597983));
        certificateXmlWriter.WriteElementString(StringTable2.Lookup(-2076597946),
            NumberFormatter3.FormatDateTime(dic.SignTime));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076597911));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076597867));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076597881));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076592418));
        certificateXmlWriter.WriteAttribute(StringTable2.Lookup(-2076590462), StringTable2.Lookup(-2076784917));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076592418));

        // This value goes in the digest-value element that follows the digest-method element just
        // closed.
        byte[] certificateDigest = BlobHasher.ComputeHash(
            CryptoFactory2.GetRsaKey(CryptoFactory2.GetSigningCertificate(dic.GetCertificateInfo())),
            CryptoFactory2.GetCertificateData(dic.GetCertificateInfo()));
        certificateXmlWriter.WriteElementString(StringTable2.Lookup(-2076592472),
            Convert.ToBase64String(certificateDigest));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076597881));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076597845));
        certificateXmlWriter.WriteElementString(StringTable2.Lookup(-2076597795),
            CryptoFactory2.GetIssuerName(dic.GetCertificateInfo()));
        certificateXmlWriter.WriteElementString(StringTable2.Lookup(-2076597824),
            CryptoFactory2.GetSerialNumber(dic.GetCertificateInfo()));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076597845));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076597867));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076597911));
        certificateXmlWriter.WriteStartElement(StringTable2.Lookup(-2076597783));
        certificateXmlWriter.WriteRawLine(StringTable2.Lookup(-2076598258));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076597783));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076597983));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076597988));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076594557));
        certificateXmlWriter.WriteFullEndElementNamed(StringTable2.Lookup(-2076596085));
        certificateXmlWriter.FlushWriter();
        return (MemoryStream)certificateXmlWriter.GetBaseStream();
    }

    /// <summary>
    /// The reference URI is built from the stream's id attribute. The content digested is the
    /// embedded element text when StringHelper.IsValid accepts it, otherwise the whole stream, in
    /// both cases after XmlPassthroughFilter with a fixed root name.
    /// </summary>
    private static void WriteStreamReference(IndentedXmlWriter w, MemoryStream manifestStream,
        CipherId digestAlgorithm)
    {
        string referenceUri = string.Format(StringTable2.Lookup(-2076707511), GetReferenceId(manifestStream));
        string embeddedContent = GetEmbeddedContent(manifestStream);
        MemoryStream contentStream = StringHelper.IsValid(embeddedContent)
            ? new MemoryStream(Encoding.UTF8.GetBytes(embeddedContent))
            : manifestStream;
        var filter = new XmlPassthroughFilter();
        filter.SetRootName(StringTable2.Lookup(-2076595397));
        string digestValue = SignatureWriter.ComputeDigest(filter.Convert(contentStream), digestAlgorithm);
        string digestMethod = DigitalSignatureUtil.GetDigestMethodUri(digestAlgorithm);
        WriteReference(w, digestValue, referenceUri, digestMethod);
    }

    /// <summary>
    /// Checks the attribute on the reader's starting element first, then moves forward through
    /// elements until one carries it. Returns null if none is found.
    /// </summary>
    private static string GetReferenceId(MemoryStream manifestStream)
    {
        var r = new XmlReaderWrapper(manifestStream);

        string referenceId = r.GetAttribute(StringTable2.Lookup(-2076897764), null);
        while (referenceId == null && r.ReadToNextElement(StringTable2.Lookup(-2076596085)))
        {
            referenceId = r.GetAttribute(StringTable2.Lookup(-2076897764), null);
        }

        return referenceId;
    }

    /// <summary>
    /// Returns the value of the first element with the wanted local name, or null if none matches.
    /// With null, the caller digests the whole stream instead.
    /// </summary>
    private static string GetEmbeddedContent(MemoryStream manifestStream)
    {
        var r = new XmlReaderWrapper(manifestStream);

        while (r.ReadToNextElement(StringTable2.Lookup(-2076596085)))
        {
            if (r.GetLocalName() == StringTable2.Lookup(-2076598227))
            {
                return r.ReadElementValue();
            }
        }

        return null;
    }

    /// <summary>
    /// The URI decides the reference type: one fixed URI gets its own type attribute and a
    /// transforms block, and every other URI gets the default type and no transforms. The digest
    /// method and then the digest value follow.
    /// </summary>
    private static void WriteReference(IndentedXmlWriter w, string digestValue,
        string referenceUri, string digestMethod)
    {
        w.WriteStartElement(StringTable2.Lookup(-2076592398));
        bool isSignedProperties = referenceUri == StringTable2.Lookup(-2076596004);
        w.WriteAttribute(StringTable2.Lookup(-2076934694),
            isSignedProperties ? StringTable2.Lookup(-2076598169) : StringTable2.Lookup(-2076598186));
        w.WriteAttribute(StringTable2.Lookup(-2077004357), referenceUri);
        if (isSignedProperties)
        {
            SignatureWriter.WriteTransforms(w);
        }

        w.WriteStartElement(StringTable2.Lookup(-2076592418));
        w.WriteAttribute(StringTable2.Lookup(-2076590462), digestMethod);
        w.EndElement();
        w.WriteElementString(StringTable2.Lookup(-2076592472), digestValue);
        w.WriteFullEndElementNamed(StringTable2.Lookup(-2076592398));
    }

    /// <summary>
    /// Every writer built on this base reports itself as signable.
    /// </summary>
    protected override bool IsSignable
    {
        get { return true; }
    }
}

/// <summary>
/// Holds size and offset for filters that draw into a Tensor&lt;T&gt;. The constructor rejects
/// non-positive width or height and negative offset with ArgumentException, so subclasses can rely
/// on width and height of at least 1 and offset of at least 0.
/// </summary>
internal abstract class FilterBase3<T> where T : struct
{
    private readonly int width;
    private readonly int height;
    private readonly int offset;

    internal abstract void Draw(Tensor<T> tensor);

    protected FilterBase3(int width, int height, int offset)
    {
        if (width <= 0 || height <= 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076931013));
        }

        if (offset < 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076930925));
        }

        this.width = width;
        this.height = height;
        this.offset = offset;
    }

    protected int GetWidth()
    {
        return width;
    }

    protected int GetHeight()
    {
        return height;
    }

    protected int GetOffset()
    {
        return offset;
    }
}

/// <summary>
/// Mutable label and index pair; a new instance has a null label and index 0.
/// </summary>
internal sealed class EventItem
{
    private string label;
    private int index;

    public EventItem()
    {
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        index = value;
    }
}

/// <summary>
/// Holds the offsets for one paragraph's list indent. Subclasses compute the layout, while this
/// base resolves the indent and the tab position from the stored values.
/// </summary>
internal abstract class ListIndentLayout
{
    private readonly Paragraph paragraph;
    private readonly MeasuredValue startPosition;
    private readonly bool tabbed;
    private readonly MeasuredValue leftOffset;
    private readonly MeasuredValue rightOffset;
    private readonly MeasuredValue hangingOffset;
    private readonly bool firstLine;

    internal abstract MeasuredValue ComputeLayout(MeasuredValue left,
        MeasuredValue top, ListLevel listLevel);

    protected ListIndentLayout(Paragraph paragraph,
        MeasuredValue leftOffset, MeasuredValue startPosition, MeasuredValue rightOffset,
        MeasuredValue hangingOffset,
        bool firstLine, bool tabbed)
    {
        this.paragraph = paragraph;
        this.leftOffset = leftOffset;
        this.startPosition = startPosition;
        this.rightOffset = rightOffset;
        this.hangingOffset = hangingOffset;
        this.firstLine = firstLine;
        this.tabbed = tabbed;
    }

    /// <summary>
    /// The first line uses defaultValue unchanged; other lines get the negative hanging indent
    /// computed from marginValue.
    /// </summary>
    internal MeasuredValue ResolveIndent(MeasuredValue marginValue, MeasuredValue defaultValue)
    {
        if (!IsFirstLine())
        {
            return ComputeHangingIndent(marginValue);
        }

        return defaultValue;
    }

    /// <summary>
    /// The base version ignores tabStop and shifts position by the left offset.
    /// </summary>
    internal virtual MeasuredValue ComputeTab(MeasuredValue position, MeasuredValue tabStop)
    {
        return position + GetLeftOffset();
    }

    /// <summary>
    /// Example: hanging 10, right 2, margin 30 and start 20 give -(10 + 2 + 10) = -22.
    /// </summary>
    protected MeasuredValue ComputeHangingIndent(MeasuredValue marginValue)
    {
        return -(GetHangingOffset() + GetRightOffset() + (marginValue - GetStartPosition()));
    }

    internal Paragraph GetParagraph()
    {
        return paragraph;
    }

    internal MeasuredValue GetStartPosition()
    {
        return startPosition;
    }

    internal bool IsTabbed()
    {
        return tabbed;
    }

    protected MeasuredValue GetLeftOffset()
    {
        return leftOffset;
    }

    protected MeasuredValue GetRightOffset()
    {
        return rightOffset;
    }

    protected MeasuredValue GetHangingOffset()
    {
        return hangingOffset;
    }

    protected bool IsFirstLine()
    {
        return firstLine;
    }
}

/// <summary>
/// Tracks percent progress for one item, stored under its index, and an overall figure stored under
/// key 0. It returns a ColumnSpec2 only when the overall value rises.
/// </summary>
internal abstract class ProgressCallbackBase<T, T1> where T : class where T1 : class
{
    protected readonly Document document;
    protected readonly T target;
    private readonly int index;

    protected abstract void ApplyOptions(T1 options);

    /// <summary>
    /// Last stored percent per index; key 0 holds the overall value from layout.GetTotalWidth.
    /// </summary>
    private readonly Dictionary<int, double> progressInfo = new Dictionary<int, double>();

    private ProgressCallbackBase()
    {
    }

    /// <summary>
    /// When document is not a Document, the constructor stops early, leaving document and target
    /// null and index 0. HasDocument and HasTarget then both return false.
    /// </summary>
    protected ProgressCallbackBase(DocumentBase document, T target,
            int index)
    {
        Document wordDocument = document as Document;
        if (wordDocument == null)
        {
            return;
        }

        this.document = wordDocument;
        this.index = index;
        this.target = target;
    }

    /// <summary>
    /// The item's percent never goes backwards, because CalcProgress takes the larger of the new
    /// ratio and the stored value. Example: 3 of 12 is 25%, but with 40% stored the result stays
    /// 40%.
    /// </summary>
    protected ColumnSpec2 CalculateSpan(int progressValue, int maxValue, ColumnLayout layout)
    {
        int count = layout.IndexOf(index);
        double prevProgress = GetProgress(index, count, layout);
        double newProgressPercent = CalcProgress(progressValue, maxValue, prevProgress);
        return UpdateProgress(newProgressPercent, layout);
    }

    /// <summary>
    /// isComplete forces 100% whatever the stream position.
    /// </summary>
    protected ColumnSpec2 CalculateStreamSpan(Stream streamWriter, ColumnLayout layout,
            bool isComplete)
    {
        double newProgressPercent = isComplete ? 100 : CalcProgress(streamWriter);
        return UpdateProgress(newProgressPercent, layout);
    }

    protected virtual bool HasDocument()
    {
        if (document == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Compares the new overall value with the stored one, both passed through
    /// NumberRounding.TruncateDecimals with 2, and returns null when it has not increased. Only on
    /// an increase are the item value and the overall value stored.
    /// </summary>
    private ColumnSpec2 UpdateProgress(double newProgressPercent,
            ColumnLayout layout)
    {
        int count = layout.IndexOf(index);
        var progress = new ColumnSpec2(index, newProgressPercent);
        double currentProgress = layout.GetTotalWidth(progress);
        double prevProgress = GetProgress(0, count, layout);
        double roundedProgress = NumberRounding.TruncateDecimals(currentProgress, 2);
        if (NumberRounding.TruncateDecimals(prevProgress, 2) >= roundedProgress)
        {
            return null;
        }

        UpdateLastProgress(index, newProgressPercent);
        UpdateLastProgress(0, currentProgress);
        return progress;
    }

    private void UpdateLastProgress(int currentIndex, double progress)
    {
        if (progressInfo.ContainsKey(currentIndex))
        {
            progressInfo[currentIndex] = progress;
            return;
        }

        progressInfo.Add(currentIndex, progress);
    }

    /// <summary>
    /// An empty stream counts as complete, which also avoids dividing by zero. Otherwise position
    /// 256 of length 1024 gives 25.
    /// </summary>
    private static double CalcProgress(Stream streamWriter)
    {
        if (streamWriter.Length == 0)
        {
            return 100;
        }

        return (double)streamWriter.Position / streamWriter.Length * 100;
    }

    /// <summary>
    /// A progressValue at or past maxValue returns 100 before the division, so maxValue 0 with
    /// progressValue 0 never divides.
    /// </summary>
    private static double CalcProgress(int progressValue, int maxValue, double newProgressPercent)
    {
        if (progressValue >= maxValue)
        {
            return 100;
        }

        return Math.Max((double)progressValue / maxValue * 100, newProgressPercent);
    }

    /// <summary>
    /// A stored value wins. With nothing stored, key 0 at a positive position falls back to the
    /// total width of the level that layout.GetLevelId(count) returns, taken at 100%. Anything else
    /// starts at 0.
    /// </summary>
    private double GetProgress(int currentIndex, int count,
            ColumnLayout layout)
    {
        double prevProgress = 0;
        if (progressInfo.ContainsKey(currentIndex))
        {
            prevProgress = progressInfo[currentIndex];
        }
        else if (currentIndex.Equals(0) && count > 0)
        {
            int levelId = layout.GetLevelId(count);
            prevProgress = layout.GetTotalWidth(new ColumnSpec2(levelId, 100));
        }

        return prevProgress;
    }

    protected bool HasTarget()
    {
        return target != null;
    }
}

/// <summary>
/// Marker only: it may be placed once on a property or field and carries no data.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class PropertyOrFieldAttribute : BaseMarkerAttribute
{
    public PropertyOrFieldAttribute()
    {
    }
}

/// <summary>
/// Fixed 24-byte record: two single bytes, Width and Height as 16-bit values, another 16-bit field,
/// then four 32-bit fields. Reading keeps only Width and Height, and writing fills every other slot
/// with fixed values, so both sides use the same size.
/// </summary>
internal sealed class FirstEntry
{
    internal int Width;
    internal int Height;

    internal FirstEntry()
    {
    }

    /// <summary>
    /// BinaryReader reads little-endian and consumes all 24 bytes, so the stream ends just past the
    /// record even though most fields are discarded.
    /// </summary>
    internal FirstEntry(BinaryReader aReader)
    {
        aReader.ReadByte();
        aReader.ReadByte();
        Width = aReader.ReadUInt16();
        Height = aReader.ReadUInt16();
        aReader.ReadUInt16();
        aReader.ReadInt32();
        aReader.ReadInt32();
        aReader.ReadInt32();
        aReader.ReadInt32();
    }

    internal void WriteTo(BinaryWriter aWriter)
    {
        aWriter.Write((byte)86);
        aWriter.Write((byte)0x00);
        // In an unchecked context the cast keeps only the low 16 bits, so a Width or Height
        // outside 0 to 65535 does not round-trip.
        aWriter.Write((ushort)Width);
        aWriter.Write((ushort)Height);
        aWriter.Write((ushort)0xFFFF);
        aWriter.Write(0);
        aWriter.Write(0);
        aWriter.Write(0);
        aWriter.Write(0);
    }
}
