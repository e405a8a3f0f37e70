/// <summary>
/// Holds several unrelated internal types. A conversion catalog pairs every 3D file type with
/// target types, minus the PDF type's exclusions, and supplies its processing steps. The rest are a
/// document descriptor that only reports fixed metadata, an RSA stream filter over a lazily created
/// engine, a mutable annotation style holder, a validated table cell reference with value equality,
/// a two-entry name table, and a QR code verifier. The verifier scans image shapes in a native
/// document and records matching QR signatures into each QR verify option.
/// </summary>
internal sealed class ConversionCatalog9 : ConversionPipeline3
{
    /// <summary>
    /// Built once when the type is first used: the sources are all ThreeDFileType values, and the
    /// targets are every PDF type except those in PdfFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.ThreeDFileType>(), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>(GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedTargetTypes));
    
    /// <summary>
    /// Yields an empty sequence, so this catalog adds no target processors of its own.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }
    
    /// <summary>
    /// Order matters: the converter adapter comes before the page trimmer, and both are built from
    /// the current converter settings.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new ConverterAdapter(this.GetConverterSettings());
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
    }
    
    /// <summary>
    /// The step list comes entirely from ConverterPipeline.CreateSteps for the same settings.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline.CreateSteps(this.GetConverterSettings());
    }
}
/// <summary>
/// Carries only a source kind, a key and a modification date. Every operation that would load or
/// serialize content throws NotSupportedException.
/// </summary>
internal sealed class DocumentDescriptor : CachedDocument
{
    /// <summary>
    /// Set once in the constructor and returned unchanged by DocumentSourceKind.
    /// </summary>
    private readonly GalnoRas.Search.Common.DocumentSourceKind sourceKind;
    
    public DocumentDescriptor(GalnoRas.Search.Common.DocumentSourceKind sourceKind, string documentKey, System.DateTime modificationDate) : base(documentKey, modificationDate)
    {
        this.sourceKind = sourceKind;
    }
    
    public override GalnoRas.Search.Common.DocumentSourceKind DocumentSourceKind
    {
        get
        {
            return this.sourceKind;
        }
    }
    
    /// <summary>
    /// Always false, and Extension is always null, whatever key and date were passed.
    /// </summary>
    public override bool IsLazy
    {
        get
        {
            return false;
        }
    }
    
    public override string Extension
    {
        get
        {
            return null;
        }
    }
    
    /// <summary>
    /// Prepare, CreateDocument and WriteSourceKind all throw, so callers must not treat this
    /// descriptor as a loadable document.
    /// </summary>
    internal override void Prepare()
    {
        throw new System.NotSupportedException();
    }
    
    internal override GalnoRas.Search.Common.Document CreateDocument()
    {
        throw new System.NotSupportedException();
    }
    
    internal override void WriteSourceKind(System.IO.Stream stream)
    {
        throw new System.NotSupportedException();
    }
}
/// <summary>
/// Adapts an RSA engine to the stream filter interface. Configure must run before FilterBytes,
/// which throws while no engine exists.
/// </summary>
internal sealed class RsaCipher2 : IStreamFilter
{
    private RsaEngine engine;
    
    [System.Runtime.CompilerServices.SpecialName]
    public string Filter()
    {
        return "RSA";
    }
    
    /// <summary>
    /// Creates the engine on the first call only. Later calls re-initialise the same instance,
    /// which can switch it between encrypting and decrypting or change keys.
    /// </summary>
    public void Configure(bool forEncryption, ICipherParameters parameters)
    {
        if (this.engine == null)
        {
            this.engine = new RsaEngine();
        }
        
        this.engine.Init(forEncryption, parameters);
    }
    
    /// <summary>
    /// Reports the engine's input block size and needs a configured engine.
    /// </summary>
    public int Offset()
    {
        return this.engine.GetInputBlockSize();
    }
    
    public int GetOutputBlockSize()
    {
        return this.engine.GetOutputBlockSize();
    }
    
    public byte[] FilterBytes(byte[] input, int offset, int length)
    {
        if (this.engine == null)
        {
            throw new System.InvalidOperationException("RSA engine not initialised");
        }
        
        // Processes exactly one block: the input slice is converted, run through ProcessBlock, and
        // the result is passed to QuavaLioutput before being returned.
        return this.engine.QuavaLioutput(this.engine.ProcessBlock(engine.ConvertInput(input, offset, length)));
    }
}
/// <summary>
/// A plain get/set holder for color, width, optional opacity and a point list. A null opacity
/// stands apart from any numeric value, and the list is stored by reference.
/// </summary>
internal sealed class AnnotationStyle3
{
    private SelneNo.Color color;
    private float width;
    private System.Nullable<double> opacity;
    private System.Collections.Generic.List<GalnoRas.Annotation.Models.Point> points;
    
    public SelneNo.Color GetColor()
    {
        return this.color;
    }
    
    public void SetColor(SelneNo.Color value)
    {
        this.color = value;
    }
    
    public float GetWidth()
    {
        return this.width;
    }
    
    public void SetWidth(float value)
    {
        this.width = value;
    }
    
    public System.Nullable<double> GetOpacity()
    {
        return this.opacity;
    }
    
    public void SetOpacity(System.Nullable<double> value)
    {
        this.opacity = value;
    }
    
    public System.Collections.Generic.List<GalnoRas.Annotation.Models.Point> GetPoints()
    {
        return this.points;
    }
    
    public void SetPoints(System.Collections.Generic.List<GalnoRas.Annotation.Models.Point> value)
    {
        this.points = value;
    }
}
/// <summary>
/// Identifies a 1-based cell within one table. Equality needs the same row, column and table.
/// </summary>
internal struct CellReference2 : System.IEquatable<CellReference2>
{
    private readonly int rowNumber;
    private readonly int columnNumber;
    private readonly TableModel baseTable;
    
    /// <summary>
    /// Rejects a row or column below 1 and a null table. Row 1, column 1 is the smallest accepted
    /// position.
    /// </summary>
    internal CellReference2(int rowNumber, int columnNumber, TableModel baseTable)
    {
        if (rowNumber < 1)
        {
            throw new System.ArgumentOutOfRangeException("rowNumber");
        }
        
        if (columnNumber < 1)
        {
            throw new System.ArgumentOutOfRangeException("columnNumber");
        }
        
        if (baseTable == null)
        {
            throw new System.ArgumentNullException("baseTable");
        }
        
        this.rowNumber = rowNumber;
        this.columnNumber = columnNumber;
        this.baseTable = baseTable;
    }
    
    /// <summary>
    /// The constructor already enforces these conditions, so this returns false mainly for a
    /// default-initialised struct, whose row and column are 0 and whose table is null.
    /// </summary>
    public bool HasValidPosition()
    {
        if (this.rowNumber > 0 && this.columnNumber > 0)
        {
            return this.baseTable != null;
        }
        
        return false;
    }
    
    public int GetRowNumber()
    {
        return this.rowNumber;
    }
    
    public int GetColumnNumber()
    {
        return this.columnNumber;
    }
    
    public TableModel GetBaseTable()
    {
        return this.baseTable;
    }
    
    public ICell2 ToRange()
    {
        return this.baseTable.GetCell(this);
    }
    
    /// <summary>
    /// Row and column are compared first, and the tables are compared with object.Equals only when
    /// both match.
    /// </summary>
    private static bool AreEqual(CellReference2 left, CellReference2 right)
    {
        if (left.rowNumber == right.rowNumber && left.columnNumber == right.columnNumber)
        {
            return object.Equals(left.baseTable, right.baseTable);
        }
        
        return false;
    }
    
    public bool Equals(CellReference2 other)
    {
        return AreEqual(this, other);
    }
    
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // The exact-type check means only a boxed CellReference2 can compare equal.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        
        return AreEqual(this, (CellReference2)obj);
    }
    
    public static bool operator ==(CellReference2 left, CellReference2 right)
    {
        return AreEqual(left, right);
    }
    
    public static bool operator !=(CellReference2 left, CellReference2 right)
    {
        return !AreEqual(left, right);
    }
    
    /// <summary>
    /// Multiplication binds tighter than XOR. For example, row 2 and column 3 give 794 ^ 1191 XOR
    /// the table hash. Swapping row and column gives the same hash, and Equals still tells such
    /// cells apart.
    /// </summary>
    public override int GetHashCode()
    {
        return this.rowNumber * 397 ^ this.columnNumber * 397 ^ (this.baseTable != null ? this.baseTable.GetHashCode() : 0);
    }
    
    /// <summary>
    /// Prints row then column, so row 2, column 3 becomes "2, 3". The table is omitted.
    /// </summary>
    public override string ToString()
    {
        string format = "{0}, {1}";
        return string.Format(format, (object)this.rowNumber, (object)this.columnNumber);
    }
}
internal sealed class FitModeLookup : EnumValueInterpreter3<int>
{
    
    /// <summary>
    /// Maps 1 to "Fixed" and 2 to "Zoom".
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, string> names = new System.Collections.Generic.Dictionary<int, string> {{ 1, "Fixed" }, { 2, "Zoom" }};
}
/// <summary>
/// Finds QR code signatures among image shapes of a native document and marks each QR verify option
/// valid or invalid. VerifyAt always returns false.
/// </summary>
internal sealed class QrCodeVerifier2 : TypeCache<QrCodeVerifier2>, IVerifier
{
    public bool Verify2(StyleSourceBinding operation)
    {
        // When the native document is not of this type, nothing is scanned and the result comes
        // straight from the source.
        ZenbeMex.Document document = operation.GetDocument().GetNativeDocument() as ZenbeMex.Document;
        if (document != null)
        {
            foreach (GalnoRas.Signature.Options.VerifyOptions verify in operation.GetSource().GetVerifyOptions())
            {
                GalnoRas.Signature.Options.QrCodeVerifyOptions qrCodeVerifyOptions = verify as GalnoRas.Signature.Options.QrCodeVerifyOptions;
                if (qrCodeVerifyOptions != null)
                {
                    bool isDefaultPosition = qrCodeVerifyOptions.ShapePosition == GalnoRas.Signature.Domain.ShapePosition.Default;
                    // Each QR option starts invalid, so a null or empty page list or an early exit
                    // leaves it invalid.
                    qrCodeVerifyOptions.SetValid(false);
                    // Page indexes are resolved against the document's page count. Each match
                    // removes its page from this list, and that count drives the final validity.
                    System.Collections.Generic.List<int> pageIndexes = qrCodeVerifyOptions.GetPageIndexes(document.PageCount);
                    if (pageIndexes != null)
                    {
                        int pageCount = pageIndexes.Count;
                        if (pageIndexes.Count > 0)
                        {
                            ZenbeMex.Layout.LayoutCollector layoutCollector = new ZenbeMex.Layout.LayoutCollector(document);
                            if (isDefaultPosition)
                            {
                                // Default position scans every shape in the document. Only images
                                // with bytes, starting on a page still in the list, are decoded.
                                foreach (ZenbeMex.Drawing.Shape shape in document.GetChildNodes(ZenbeMex.NodeType.Shape, isDeep: true))
                                {
                                    int startPageIndex = layoutCollector.GetStartPageIndex(shape);
                                    bool isImage = shape.ShapeType == ZenbeMex.Drawing.ShapeType.Image;
                                    bool hasImageBytes = shape.ImageData?.ImageBytes != null;
                                    if (pageIndexes.Contains(startPageIndex) && isImage && hasImageBytes)
                                    {
                                        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(shape.ImageData.ImageBytes))
                                        {
                                            SignatureSettings2 signature = BarcodeVerifier2.VerifyQrCode(stream, qrCodeVerifyOptions);
                                            if (signature.Visible())
                                            {
                                                signature.SetBoundsFromCellsShape(shape);
                                                qrCodeVerifyOptions.ImportSignature(signature);
                                                // Removing the page means later shapes starting on
                                                // that page fail the Contains check, so each page
                                                // yields at most one signature.
                                                pageIndexes.Remove(startPageIndex);
                                            }
                                        }
                                    }
                                    // A false return from the progress callback stops scanning
                                    // shapes for this option only.
                                    if (!operation.RaiseProcessProgress())
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Only the first section's primary header or footer is searched.
                                // Any other non-default position leaves this null.
                                ZenbeMex.HeaderFooter headerFooter = null;
                                switch (qrCodeVerifyOptions.ShapePosition)
                                {
                                    case GalnoRas.Signature.Domain.ShapePosition.Header:
                                        headerFooter = document.FirstSection.HeadersFooters[ZenbeMex.HeaderFooterType.HeaderPrimary];
                                        break;
                                    case GalnoRas.Signature.Domain.ShapePosition.Footer:
                                        headerFooter = document.FirstSection.HeadersFooters[ZenbeMex.HeaderFooterType.FooterPrimary];
                                        break;
                                }
                                // Skips straight to the next option, leaving this one invalid and
                                // bypassing the cancel check below.
                                if (headerFooter == null)
                                {
                                    continue;
                                }
                                foreach (ZenbeMex.Drawing.Shape headerShape in headerFooter.GetChildNodes(ZenbeMex.NodeType.Shape, isDeep: true))
                                {
                                    // Shapes from the header/footer subtree are checked again for
                                    // a HeaderFooter ancestor before decoding.
                                    bool isInHeaderFooter = headerShape.GetAncestor(ZenbeMex.NodeType.HeaderFooter) != null;
                                    bool isHeaderImage = headerShape.ShapeType == ZenbeMex.Drawing.ShapeType.Image;
                                    bool hasHeaderImageBytes = headerShape.ImageData?.ImageBytes != null;
                                    if (isHeaderImage && hasHeaderImageBytes && isInHeaderFooter)
                                    {
                                        using (System.IO.MemoryStream headerStream = new System.IO.MemoryStream(headerShape.ImageData.ImageBytes))
                                        {
                                            SignatureSettings2 headerSignature = BarcodeVerifier2.VerifyQrCode(headerStream, qrCodeVerifyOptions);
                                            if (headerSignature.Visible())
                                            {
                                                headerSignature.SetBoundsFromCellsShape(headerShape);
                                                qrCodeVerifyOptions.ImportSignature(headerSignature);
                                                // One header/footer match clears every page, because
                                                // that content is shared across pages. This makes
                                                // the option valid in both cases of the final check.
                                                pageIndexes.Clear();
                                            }
                                        }
                                    }
                                    if (!operation.RaiseProcessProgress())
                                    {
                                        break;
                                    }
                                }
                            }
                            // With a page selection, every requested page must match. Without one,
                            // a single match is enough. For example, pages [0,2] with a match only
                            // on page 0 leave one page: invalid with a selection, valid without.
                            qrCodeVerifyOptions.SetValid(qrCodeVerifyOptions.HasPageSelection() ? (pageIndexes.Count == 0) : (pageIndexes.Count < pageCount));
                        }
                    }
                }
                // Cancellation ends the loop over options, so the remaining options keep their
                // earlier state.
                if (operation.GetIsCanceled())
                {
                    break;
                }
            }
        }
        
        // The result is read from the source rather than from the options updated above.
        return operation.GetSource().GetIsVerified();
    }
    
    public System.Collections.Generic.List<GalnoRas.Signature.Options.VerifyOptions> GetOptions(StyleSourceBinding operation)
    {
        return operation.GetSource().GetVerifyOptions();
    }
    
    /// <summary>
    /// Verification at a single page target is not done by this verifier.
    /// </summary>
    public bool VerifyAt(StyleSourceBinding operation, int pageNumber, object target, GalnoRas.Signature.Options.VerifyOptions options)
    {
        return false;
    }
}
