/// <summary>
/// Holds five unrelated pieces. A stack operator copies the operand a given depth below the top
/// onto the stack. A signer hashes message bytes, wraps the hash in a DigestInfo and runs it
/// through a padded block engine to sign or verify. A layout pass draws revision bars beside
/// revised lines in headers, footers, columns and notes, and also visits shapes anchored in those
/// lines. A helper sums a shape's wrap distance with its visible border widths, and an arc geometry
/// record reads its points and bounds from a stream.
/// </summary>
internal sealed class PickOperation : ObjectHandlerFactory {
    public PickOperation() {
    }
    public static readonly PickOperation Instance = new PickOperation();
    public override void Execute(GraphicsTarget target) {
        // The index is popped before the size check, so the depth counts only the operands beneath
        // it. A negative index is treated as zero. If the depth is too large, the method returns
        // with the index already consumed and the rest of the stack unchanged.
        int index = target.Pop().ToInteger();
        if (index < 0) {
            index = 0;
        }
        if (index >= target.GetStackSize()) {
            return;
        }
        // Example: with a, b, c on the stack (c on top) and index 2, the pops give c, b, a.
        // Pushing from the last element back restores a, b, c, and the final push adds a copy of
        // a.
        Operand2[] operands = new Operand2[index + 1];
        for (int i = 0; i < index + 1; i++) {
            operands[i] = target.Pop();
        }
        for (int i = index; i >= 0; i--) {
            target.Push(operands[i]);
        }
        target.Push(operands[index]);
    }
}
/// <summary>
/// Signs by finalising the digest over all bytes written since the last reset and passing the
/// encoded hash through the engine. Verifies by running the signature back through the engine and
/// comparing the result with the expected encoding. Configure must run before signing or verifying,
/// because it fixes the mode and initialises the engine.
/// </summary>
internal sealed class MessageAuthenticator : AuthenticatorBase {
    private readonly IDigestEngine engine;
    private readonly PairedWrapper algorithmId;
    private readonly ByteBuffer3 digest;
    private bool forSigning;
    public MessageAuthenticator(ByteBuffer3 digest, AlgorithmIdentifier2 algorithm) : this(digest, new PairedWrapper(algorithm, (Asn1Encodable)DerNullValue.Instance)) {
    }
    public MessageAuthenticator(ByteBuffer3 digest, PairedWrapper algorithmId) : this((IBlockEngine)new BlindedEngine(), digest, algorithmId) {
    }
    public MessageAuthenticator(IBlockEngine cipher, ByteBuffer3 digest, AlgorithmIdentifier2 algorithm) : this(cipher, digest, new PairedWrapper(algorithm, (Asn1Encodable)DerNullValue.Instance)) {
    }
    public MessageAuthenticator(IBlockEngine cipher, ByteBuffer3 digest, PairedWrapper algorithmId) : this((IDigestEngine)new EngineAdapter(cipher), digest, algorithmId) {
    }
    public MessageAuthenticator(IDigestEngine engine, ByteBuffer3 digest, PairedWrapper algorithmId) {
        // Every engine, including the cipher adapters chosen by the other constructors, is wrapped
        // in a PaddedEngine. Output sizes and processing therefore follow that wrapper.
        this.engine = new PaddedEngine(engine);
        this.digest = digest;
        this.algorithmId = algorithmId;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Label() {
        return digest.GetAlgorithmName() + StringTable.Get(1246142176);
    }
    public void Configure(bool forSigning, BinaryItemBase parameters) {
        this.forSigning = forSigning;
        ItemResult key = (ItemResult)(object)KeyParameters.Unwrap(parameters);
        // The key kind must match the mode: signing needs a private key and verifying needs a
        // non-private one. Otherwise the call fails before any state changes.
        if (forSigning && !key.IsPrivate()) {
            throw new CryptoException(StringTable.Get(1246142940));
        }
        if (!forSigning && key.IsPrivate()) {
            throw new CryptoException(StringTable.Get(1246142896));
        }
        // Resetting the digest here means bytes written before configuration are not counted in
        // the next signature.
        Reset();
        engine.Init(forSigning, parameters);
    }
    public void WriteByte(byte value) {
        digest.Update(value);
    }
    public void WriteBytes(byte[] buffer, int offset, int count) {
        digest.Update(buffer, offset, count);
    }
    public int GetOutputSize() {
        return engine.GetOutputBlockSize();
    }
    public byte[] ComputeTag() {
        if (!forSigning) {
            throw new System.InvalidOperationException(StringTable.Get(1246142162));
        }
        byte[] hash = new byte[digest.GetDigestSize()];
        digest.DoFinal(hash, 0);
        byte[] encoded;
        // With no algorithm identifier, the raw hash is passed through CheckDigest instead of
        // being wrapped in a DigestInfo structure.
        if (algorithmId == null) {
            encoded = CheckDigest(hash);
        } else {
            encoded = EncodeDigestInfo(algorithmId, hash);
        }
        return engine.ProcessBlock(encoded, 0, encoded.Length);
    }
    public bool Verify(byte[] signature) {
        if (forSigning) {
            throw new System.InvalidOperationException(StringTable.Get(1246142098));
        }
        byte[] decrypted;
        // An engine failure, such as a malformed signature, is reported as a failed verification.
        // The digest is reset first so the next message starts clean.
        try {
            decrypted = engine.ProcessBlock(signature, 0, signature.Length);
        } catch (System.Exception) {
            digest.Reset();
            return false;
        }
        byte[] hash = new byte[digest.GetDigestSize()];
        digest.DoFinal(hash, 0);
        if (algorithmId == null) {
            return ArrayComparer.AreEqual(decrypted, CheckDigest(hash));
        }
        if (ArrayComparer.AreEqual(decrypted, EncodeDigestInfo(algorithmId, hash))) {
            return true;
        }
        PairedWrapper alternative;
        // The encoding is tried a second time with the other form of the algorithm parameters,
        // absent or DER NULL. This lets signatures made with either form verify.
        if (TryGetAlternativeIdentifier(algorithmId, out alternative) && ArrayComparer.AreEqual(decrypted, EncodeDigestInfo(alternative, hash))) {
            return true;
        }
        return false;
    }
    public void Reset() {
        digest.Reset();
    }
    private static byte[] CheckDigest(byte[] hash) {
        DigestInfo.CheckArgument((object)hash);
        return hash;
    }
    private static byte[] EncodeDigestInfo(PairedWrapper algorithmId, byte[] hash) {
        return new DigestInfo(algorithmId, (Asn1Converter)ByteSourceBase.Create(hash)).GetEncoded(StringTable.Get(1246006018));
    }
    /// <summary>
    /// Maps absent parameters to DER NULL and DER NULL to absent. Any other parameters have no
    /// alternative form, so the method returns false.
    /// </summary>
    private static bool TryGetAlternativeIdentifier(PairedWrapper algorithmId, out PairedWrapper alternative) {
        Asn1Encodable parameters = algorithmId.GetSecondary();
        if (parameters == null) {
            alternative = new PairedWrapper(algorithmId.GetPrimary(), (Asn1Encodable)DerNullValue.Instance);
        } else if (DerNullValue.Instance.Equals((object)parameters)) {
            alternative = new PairedWrapper(algorithmId.GetPrimary(), (Asn1Encodable)null);
        } else {
            alternative = null;
            return false;
        }
        return true;
    }
}
internal static class FloatingShapeLayout2 {
    internal static void LayoutDocument(Document5 page, LayoutContext context, LayoutOptions options) {
        if (!page.SourceDocument.HasRevisions) {
            return;
        }
        if (!page.GetPage().GetOptions().RevisionOptions().ShowRevisionBars()) {
            return;
        }
        ProcessContainer((Container2)page.GetPage().GetHeader(), context, options);
        ProcessContainer((Container2)page.GetPage().GetFooter(), context, options);
        // Columns are followed through their next links only while they still belong to this page,
        // so later pages' columns are not processed here. Footnotes and endnotes are handled per
        // column.
        for (LayoutColumn column = page.GetPage().GetFirstColumn(); column != null && (object)column.GetParentPage() == (object)page.GetPage(); column = column.GetNextColumn()) {
            ProcessContainer((Container2)column, context, options);
            ProcessNotes((NoteContainer)column.GetFootnotes(), context, options);
            ProcessNotes((NoteContainer)column.GetEndnotes(), context, options);
        }
    }
    private static void ProcessContainer(Container2 container, LayoutContext context, LayoutOptions options) {
        if (container == null) {
            return;
        }
        // Any child that is not a line is cast to a row, and each of its cells is processed
        // recursively. This way lines inside tables, including nested ones, are reached.
        for (NodeHub node = container.GetFirstChild(); node != null; node = (NodeHub)(object)node.GetNextSibling()) {
            if (node.GetNodeType() == LayoutNodeType.Line) {
                ProcessLine((Container)(object)node, context, options);
            } else {
                for (LayoutCell cell = ((LayoutRow)(object)node).GetFirstCell(); cell != null; cell = (LayoutCell)(object)cell.GetNextSibling()) {
                    ProcessContainer((Container2)cell, context, options);
                }
            }
        }
    }
    private static void ProcessNotes(NoteContainer notes, LayoutContext context, LayoutOptions options) {
        if (notes == null) {
            return;
        }
        for (NoteItem note = notes.GetFirstNote(); note != null; note = (NoteItem)(object)note.GetNextSibling()) {
            ProcessContainer((Container2)note, context, options);
        }
    }
    private static void ProcessLine(Container line, LayoutContext context, LayoutOptions options) {
        IRunCollection run;
        Shape2 bar;
        PathFigure figure;
        float left;
        Drawable drawable;
        AnchoredObject anchored;
        if (HasRevisedContent(line)) {
            // The bar is drawn against the line returned by GetBarLine, not the original one. That
            // line is also used for the anchored-object loop below.
            line = Container.GetBarLine(line);
            if (line == null) {
                return;
            }
            left = GetBarLeft(line);
            // GetBarLeft returns float.MinValue when there is no margin room, and in that case no
            // bar is added.
            if (left >= 0f) {
                ColorValue color = context.GetOptions().RevisionOptions().RevisionBarsColor();
                bar = new Shape2();
                bar.SetFill((Brush)new SolidBrush(color));
                figure = new PathFigure();
                bar.GetPath().GetFigures().Add(figure);
                figure.SetClosed(true);
                float top = PointConverter.ToPoints(DocumentNode2.GetPosition((DocumentNode2)line, System.Drawing.Point.Empty, LayoutNodeType.Page, true, false).Y);
                // The rectangle starts at the computed left edge and at the line's page-relative
                // top, both in points. Its width comes from the revision options and its height is
                // the line height.
                System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(left, top, context.GetOptions().RevisionOptions().RevisionBarsWidth(), PointConverter.ToPoints(line.GetHeight()));
                drawable = options.GetFactory().CreateDrawable();
                figure.AddRectangle(bounds);
                drawable.Add((DrawingElement)bar);
                context.AddElement((DrawingElement)drawable);
            }
        }
        // This runs whether or not the line is revised, so revised lines inside text boxes or
        // other anchored content still get bars.
        for (run = line.GetFirstRun(); run != null; run = run.GetNextRun()) {
            if (run.HasAnchoredObject()) {
                anchored = run.GetAnchoredObject(false);
                if (anchored != null) {
                    ProcessContainer((Container2)(ShapeContent)(object)anchored.GetContent(), context, options);
                }
            }
        }
    }
    private static float GetBarLeft(Container line) {
        PageLayout pageLayout = line.GetPageLayout();
        ZenbeMex.Drawing.HorizontalAlignment position = line.GetOptions().RevisionOptions().RevisionBarsPosition();
        // With mirror margins, an outside bar goes right on odd pages and left on even pages.
        // Every position other than Right then takes the left-margin branch.
        if (position == ZenbeMex.Drawing.HorizontalAlignment.Outside && line.GetSettings().GetMultiplePages() == ZenbeMex.Settings.MultiplePagesType.MirrorMargins) {
            position = pageLayout.IsOddPage() ? ZenbeMex.Drawing.HorizontalAlignment.Right : ZenbeMex.Drawing.HorizontalAlignment.Left;
        }
        float gap;
        if (position == ZenbeMex.Drawing.HorizontalAlignment.Right) {
            gap = PointConverter.ToPoints(pageLayout.GetPageWidth() - pageLayout.GetContentRight());
            if (gap <= 0f) {
                return float.MinValue;
            }
            // The bar sits 12 points into a narrow gap, halfway into a medium one, or 36 points
            // short of the edge in a wide one. Example: a 50-point gap gives 25, and a 100-point
            // gap gives 64, added to the content's right edge.
            gap = gap <= 24f ? 12f : gap <= 72f ? gap / 2f : gap - 36f;
            return PointConverter.ToPoints(pageLayout.GetContentRight()) + gap;
        }
        // For the left side, the result is measured from the page's left edge. A 20-point margin
        // gives 12, a 50-point margin gives 25 and a 100-point margin gives 64.
        float margin = PointConverter.ToPoints(pageLayout.LeftMargin);
        if (!(margin <= 0f)) {
            if (!(margin <= 24f)) {
                if (!(margin <= 72f)) {
                    return margin - 36f;
                }
                return margin / 2f;
            }
            return 12f;
        }
        return float.MinValue;
    }
    private static bool HasRevisedContent(Container line) {
        // A paragraph-end line counts as revised when its paragraph formatting is revised, even if
        // none of its runs are.
        if (line.IsParagraphEnd() && line.GetParagraph().GetFormatting().IsRevised()) {
            return true;
        }
        RunIterator iterator = CreateRunIterator(line);
        while (true) {
            IRunCollection run = (IRunCollection)(object)iterator.Current();
            if (run.GetRevision().IsRevised()) {
                return true;
            }
            // The scan stops after checking the line's last run, so the walk depends on that run
            // being reachable from the iterator's start.
            if ((object)run == (object)line.GetLastRun()) {
                break;
            }
            iterator.MoveNext();
        }
        return false;
    }
    private static RunIterator CreateRunIterator(Container line) {
        RunIterator iterator = line.GetStory().GetRuns().CreateIterator();
        iterator.MoveTo((RunNode)line.GetFirstRun());
        // Walks backward from the line's first run over empty runs and runs of this line. It stops
        // one step after the first non-empty run of another line, so empty runs just before the
        // line are included in the scan.
        while (iterator.MovePrevious()) {
            IRunCollection run = (IRunCollection)(object)iterator.Current();
            if ((object)run.GetLine() != (object)line && !run.IsEmpty()) {
                iterator.MoveNext();
                break;
            }
        }
        // If the walk ran past the start of the story, the iterator is put back on the first run.
        if (iterator.IsBeforeFirst()) {
            iterator.MoveFirst();
        }
        return iterator;
    }
}
internal static class ShapeWrapDistances {
    /// <summary>
    /// The result is the base distance (zero when missing or NaN) plus the width of each of the two
    /// borders that is present and not of kind None. Example: distance 5, first border width 1 and
    /// second border None gives 6.
    /// </summary>
    internal static void ApplyWrapDistance(ArgumentSet properties, ZenbeMex.Drawing.Shape shape) {
        double distance = 0d;
        PropertyEntry distanceEntry = properties[StringTable.Get(1247139313)];
        if (distanceEntry != null) {
            distance = EnumNames.ToDouble(distanceEntry.GetValue());
            if (MathUtil.IsNaN(distance)) {
                distance = 0d;
            }
        }
        PropertyEntry firstBorder = properties[StringTable.Get(1247617259)];
        PropertyEntry secondBorder = properties[StringTable.Get(1247618971)];
        double firstWidth = 0d;
        double secondWidth = 0d;
        if (firstBorder != null && !firstBorder.GetValue().IsKind((ColorKind2)ColorKind2.None)) {
            PropertyEntry firstWidthEntry = properties[StringTable.Get(1247617244)];
            if (firstWidthEntry != null) {
                firstWidth = EnumNames.ToLength(firstWidthEntry.GetValue());
            }
        }
        if (secondBorder != null && !secondBorder.GetValue().IsKind((ColorKind2)ColorKind2.None)) {
            PropertyEntry secondWidthEntry = properties[StringTable.Get(1247618945)];
            if (secondWidthEntry != null) {
                secondWidth = EnumNames.ToLength(secondWidthEntry.GetValue());
            }
        }
        shape.SetWrapDistance(distance + firstWidth + secondWidth);
    }
}
internal sealed class ShapeGeometry2 : ProviderBase {
    private System.Drawing.RectangleF bounds;
    private System.Drawing.PointF startPoint;
    private System.Drawing.PointF endPoint;
    public ShapeGeometry2() {
    }
    public System.Drawing.RectangleF GetBounds() {
        return bounds;
    }
    private void SetBounds(System.Drawing.RectangleF value) {
        bounds = value;
    }
    public System.Drawing.PointF GetStartPoint() {
        return startPoint;
    }
    private void SetStartPoint(System.Drawing.PointF value) {
        startPoint = value;
    }
    public System.Drawing.PointF GetEndPoint() {
        return endPoint;
    }
    private void SetEndPoint(System.Drawing.PointF value) {
        endPoint = value;
    }
    /// <summary>
    /// The reads must stay in this order, end point, start point, then rectangle, to match the
    /// record layout in the stream.
    /// </summary>
    protected override void Initialize() {
        SetEndPoint(GetReader().ReadPoint());
        SetStartPoint(GetReader().ReadPoint());
        SetBounds(GetReader().ReadRectangle());
    }
    public override PathGroup CreateContext() {
        // The arc is built from the bounding rectangle and the start and end points read in
        // Initialize.
        return BoundsProvider.CreateArc(GetBounds(), GetStartPoint(), GetEndPoint());
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled() {
        return GetBounds().IsEmpty;
    }
}
