/// <summary>
/// Turns streams and in-memory structures into document content and back: a factory picks the
/// loader for a load format, and the other types handle compressed archive data, metafile drawing
/// records, a numeric modulo field function, signed container checks, fax tag values on an image
/// directory, and splitting exported HTML into byte-limited chunks. Metafile records pass one at a
/// time through DocumentSaveState.WriteNode. That method draws through a shared ShapeDrawer and
/// only then lets the RenderContext update its state, so each record is drawn with the state left
/// by the records before it. HtmlChunker walks an element tree, removes the children it emits as
/// chunks, and then merges neighbouring chunks. The fax handler keeps its values on the sink's
/// codec state and marks the sink's field bits, and only fields whose bits are set are printed
/// later.
/// </summary>
internal static class DocumentLoaderFactory
{
	/// <summary>
	/// Maps each load format to the loader that reads it. Several formats share one loader, and
	/// only some loaders are given formatInfo or loadOptions. A format with no case falls to
	/// default and raises UnsupportedFileFormatException, whose message ends with the format's
	/// name.
	/// </summary>
	internal static IStreamHolder CreateLoader(System.IO.Stream stream,ZenbeMex.Loading.LoadOptions loadOptions,ZenbeMex.LoadFormat loadFormat,ZenbeMex.FileFormatInfo formatInfo,ZenbeMex.Document document) {
		switch (loadFormat) {
		case ZenbeMex.LoadFormat.Doc:
		case ZenbeMex.LoadFormat.Dot:
		case ZenbeMex.LoadFormat.DocPreWord60:
			return new DocLoader(stream,loadOptions,formatInfo,document);
		case ZenbeMex.LoadFormat.Html:
			return new HtmlLoader(stream,loadOptions,formatInfo,document);
		case ZenbeMex.LoadFormat.Mhtml:
			return new MhtmlLoader(stream,loadOptions,document);
		case ZenbeMex.LoadFormat.Mobi:
			return new HtmlResourceLoader2(stream,document);
		case ZenbeMex.LoadFormat.Azw3:
			return new HtmlResourceLoader(stream,document);
		case ZenbeMex.LoadFormat.Chm:
			return new ChmLoader(stream,loadOptions,document);
		case ZenbeMex.LoadFormat.Epub:
			return new EpubLoader(stream,document);
		case ZenbeMex.LoadFormat.Rtf:
			return new RtfLoader(stream,loadOptions,document);
		case ZenbeMex.LoadFormat.WordML:
			// WordML is the only format whose loader comes from a static helper rather than a
			// constructor here.
			return NodeListener.CreateWordMLLoader(stream,loadOptions,document);
		case ZenbeMex.LoadFormat.Docx:
		case ZenbeMex.LoadFormat.Docm:
		case ZenbeMex.LoadFormat.Dotx:
		case ZenbeMex.LoadFormat.Dotm:
		case ZenbeMex.LoadFormat.FlatOpc:
		case ZenbeMex.LoadFormat.FlatOpcMacroEnabled:
		case ZenbeMex.LoadFormat.FlatOpcTemplate:
		case ZenbeMex.LoadFormat.FlatOpcTemplateMacroEnabled:
			return new DocumentLoader3(stream,loadOptions,formatInfo,document);
		case ZenbeMex.LoadFormat.Odt:
		case ZenbeMex.LoadFormat.Ott:
			return new DocumentContext9(stream,loadOptions,document);
		case ZenbeMex.LoadFormat.Text:
			return new TextLoader(stream,loadOptions,formatInfo,document);
		case ZenbeMex.LoadFormat.Markdown:
			return new MarkdownLoader(stream,loadOptions,formatInfo,document);
		case ZenbeMex.LoadFormat.Hwp:
			return new DocumentLoader2(stream,loadOptions,formatInfo,document);
		case ZenbeMex.LoadFormat.WordPerfect:
			return new RtfReader(stream,loadOptions,document);
		case ZenbeMex.LoadFormat.Pdf:
			return new PdfLoader(stream,loadOptions,document);
		case ZenbeMex.LoadFormat.Xml:
			return new XmlDocumentImporter(stream,document);
		case ZenbeMex.LoadFormat.MsWorks:
			return new MsWorksLoader(stream,document);
		default:
			throw new ZenbeMex.UnsupportedFileFormatException(StringTable2.Lookup(-2076436791) + loadFormat.ToString());
		}
	}
	/// <summary>
	/// This method and each Create method below return a fresh instance on every call; nothing is
	/// cached.
	/// </summary>
	internal static IStreamHolder CreateHtmlInserter(string html,ZenbeMex.HtmlInsertOptions options,ZenbeMex.DocumentBuilder builder,UniqueSet<string> names) {
		return new HtmlInserter(html,options,builder,names);
	}
	internal static IMathImporter CreateFrjWriter() {
		return new EmbeddedDocumentReader();
	}
	internal static IChartInserter CreateBlgWriter() {
		return new ChartInserter();
	}
	internal static IThemeProvider CreateOwkWriter() {
		return new ThemeProvider();
	}
	internal static IPayloadCipher CreateQmbWriter() {
		return new PayloadCipher();
	}
}
/// <summary>
/// Reads or writes compressed data over one RawSource. The stream field holds whichever stream was
/// opened last, and Version reads from it. OpenRead or OpenWrite must therefore run before Version
/// is read, or stream is still null.
/// </summary>
internal sealed class ZipStreamReader : IArchive, IArchiveHolder
{
	private readonly RawSource source;
	private CompressedStream stream;
	internal ZipStreamReader(RawSource source) {
		this.source=source;
	}
	/// <summary>
	/// Each open replaces the tracked stream and does not dispose the earlier one, so the caller
	/// owns and disposes what it receives.
	/// </summary>
	public System.IO.Stream OpenWrite() {
		return stream=new CompressedStream(source,true);
	}
	public System.IO.Stream OpenRead() {
		return stream=new CompressedStream(source,false);
	}
	public int Version {
		get {
			return stream.GetVersion();
		}
	}
	/// <summary>
	/// An IOException while reading is rethrown as ArchiveException, with its message appended and
	/// the original kept as the inner exception. Other exceptions pass through unchanged.
	/// </summary>
	public AsnObject Archive() {
		try {
			return ReadCompressed(source);
		}
		catch(System.IO.IOException e)
		{
			throw new ArchiveException(StringTable2.Lookup(-2077907138) + e.Message,e);
		}
	}
	/// <summary>
	/// Opens its own read stream rather than using the field. It reads every byte, then takes the
	/// version from the same stream after the read. The using block disposes the stream once the
	/// buffer is built.
	/// </summary>
	internal static SegmentedBuffer ReadCompressed(RawSource source) {
		using (CompressedStream input=new CompressedStream(source,false)) {
			byte[] data=Guard.ReadAllBytes(input);
			int version=input.GetVersion();
			return new SegmentedBuffer(data,version);
		}
	}
}
/// <summary>
/// Draws metafile records into shapes through a ShapeDrawer and RenderContext built over the same
/// layout and writer. Callers feed records to WriteNode in order, call Finish to commit, and take
/// the last shape from GetResult. pendingState becomes true once a record could not be drawn as
/// given, and it is not reset, since SetPendingState is only called with true.
/// </summary>
internal sealed class DocumentSaveState
{
	private bool pendingState;
	private readonly ShapeDrawer drawer;
	private readonly RenderContext context;
	public DocumentSaveState(LayoutContext4 layout,IDocumentWriter writer) {
		context=new RenderContext(layout);
		drawer=new ShapeDrawer(context,writer);
	}
	public ShapeGroup GetResult() {
		return drawer.TakeLastShape();
	}
	public void Finish() {
		drawer.Commit();
	}
	/// <summary>
	/// Draws one record, then always passes it to context.ProcessRecord. Because the state update
	/// comes after drawing, a record such as SetTextColor changes nothing for itself but affects
	/// every later record.
	/// </summary>
	public void WriteNode(MetafileRecord record) {
		BuiltinStyleCode recordType=record.GetRecordType();
		switch (recordType) {
		case BuiltinStyleCode.BitBlt:
		case BuiltinStyleCode.StretchBlt:
		case BuiltinStyleCode.StretchDibits:
			DrawBitmap((BitmapRecord)record.GetData(),record.GetPosition());
			break;
		case BuiltinStyleCode.AlphaBlend:
			ImageRecord2 image=(ImageRecord2)record.GetData();
			drawer.PlaceImageWithTransform(image.GetClipBounds(),image.GetBounds(),image.GetTransform(),image.GetPixels());
			break;
		case BuiltinStyleCode.PolyBezier:
		case BuiltinStyleCode.Polyline:
		case BuiltinStyleCode.PolyBezierTo:
		case BuiltinStyleCode.PolylineTo:
        case BuiltinStyleCode.AngleArc:
        case BuiltinStyleCode.LineTo:
        case BuiltinStyleCode.PolyBezier16:
        case BuiltinStyleCode.Polyline16:
        case BuiltinStyleCode.PolyBezierTo16:
        case BuiltinStyleCode.PolylineTo16:
            DrawPath((CachedPathBuilder)record.GetData());
			break;
		case BuiltinStyleCode.Arc:
		case BuiltinStyleCode.ArcTo:
			ArcRecord arc=(ArcRecord)record.GetData();
			// Arc records take their bounds from the current state before the path is built, so
			// the arc uses the bounds in force before this record.
			arc.SetBounds(GetState().GetBounds());
			DrawPath(arc);
			break;
		case BuiltinStyleCode.Polygon:
		case BuiltinStyleCode.PolyPolyline:
		case BuiltinStyleCode.PolyPolygon:
        case BuiltinStyleCode.Ellipse:
        case BuiltinStyleCode.Rectangle:
        case BuiltinStyleCode.RoundRect:
        case BuiltinStyleCode.Chord:
        case BuiltinStyleCode.Pie:
        case BuiltinStyleCode.Polygon16:
        case BuiltinStyleCode.PolyPolyline16:
        case BuiltinStyleCode.PolyPolygon16:
            DrawShape((ElementBase)record.GetData());
			break;
		case BuiltinStyleCode.FrameRgn:
			FrameRegion((SectionReader2)record.GetData());
			break;
		case BuiltinStyleCode.PaintRgn:
			PaintRegion((MapRecordReader)record.GetData());
			break;
		case BuiltinStyleCode.FillRgn:
			FillRegion((ObjectMapReader)record.GetData());
			break;
		case BuiltinStyleCode.InvertRgn:
			InvertRegion((InvertRegionRecord)record.GetData());
			break;
		// These three records add no geometry; each calls one drawer method on what the drawer
		// already holds.
		case BuiltinStyleCode.FillPath:
			drawer.ReplaceMarker();
			break;
		case BuiltinStyleCode.StrokeAndFillPath:
			drawer.ReplaceStyles();
			break;
		case BuiltinStyleCode.StrokePath:
			drawer.ReplaceFillStyle();
			break;
        case BuiltinStyleCode.PolyDraw:
        case BuiltinStyleCode.PolyDraw16:
            DrawPolyDraw((PathGeometryReader)record.GetData());
			break;
		case BuiltinStyleCode.SetPixelV:
			SetPixel((PixelRecord)record.GetData());
			break;
		case BuiltinStyleCode.GradientFill:
			DrawGradient((GradientReader)record.GetData());
			break;
		case BuiltinStyleCode.ExtTextOutA:
		case BuiltinStyleCode.ExtTextOutW:
		case BuiltinStyleCode.SmallTextOut:
			DrawTextRecord((PayloadReaderBase)record.GetData());
			break;
		case BuiltinStyleCode.PolyTextOutA:
		case BuiltinStyleCode.PolyTextOutW:
			DrawPolyText((PolyTextRecord)record.GetData());
			break;
		// These record types are logged by name and set the pending flag, so HasPendingState
		// reports true afterwards.
		case BuiltinStyleCode.ExtFloodFill:
		case BuiltinStyleCode.MaskBlt:
		case BuiltinStyleCode.PlgBlt:
		case BuiltinStyleCode.SetDibitsToDevice:
		case BuiltinStyleCode.TransparentBlt:
			LogUnsupportedRecord(record.GetRecordType());
			SetPendingState(true);
			break;
		// State-only records draw nothing here. They still reach context.ProcessRecord below,
		// which updates the state that later records read.
		case BuiltinStyleCode.SetWindowExtEx:
		case BuiltinStyleCode.SetWindowOrgEx:
		case BuiltinStyleCode.SetViewportExtEx:
		case BuiltinStyleCode.SetViewportOrgEx:
		case BuiltinStyleCode.SetBrushOrgEx:
		case BuiltinStyleCode.SetMapMode:
		case BuiltinStyleCode.SetBkMode:
		case BuiltinStyleCode.SetPolyFillMode:
		case BuiltinStyleCode.SetRop2:
		case BuiltinStyleCode.SetStretchBltMode:
		case BuiltinStyleCode.SetTextAlign:
		case BuiltinStyleCode.SetTextColor:
		case BuiltinStyleCode.SetBkColor:
		case BuiltinStyleCode.OffsetClipRgn:
		case BuiltinStyleCode.MoveToEx:
		case BuiltinStyleCode.SetMetaRgn:
		case BuiltinStyleCode.ExcludeClipRect:
		case BuiltinStyleCode.IntersectClipRect:
		case BuiltinStyleCode.ScaleViewportExtEx:
		case BuiltinStyleCode.ScaleWindowExtEx:
		case BuiltinStyleCode.SaveDc:
		case BuiltinStyleCode.RestoreDc:
		case BuiltinStyleCode.SetWorldTransform:
		case BuiltinStyleCode.ModifyWorldTransform:
		case BuiltinStyleCode.SelectObject:
		case BuiltinStyleCode.CreatePen:
		case BuiltinStyleCode.CreateBrushIndirect:
		case BuiltinStyleCode.DeleteObject:
		case BuiltinStyleCode.SelectPalette:
		case BuiltinStyleCode.CreatePalette:
		case BuiltinStyleCode.SetPaletteEntries:
		case BuiltinStyleCode.ResizePalette:
		case BuiltinStyleCode.RealizePalette:
		case BuiltinStyleCode.SetArcDirection:
		case BuiltinStyleCode.SetMiterLimit:
		case BuiltinStyleCode.BeginPath:
		case BuiltinStyleCode.EndPath:
		case BuiltinStyleCode.CloseFigure:
		case BuiltinStyleCode.FlattenPath:
		case BuiltinStyleCode.WidenPath:
		case BuiltinStyleCode.SelectClipPath:
		case BuiltinStyleCode.AbortPath:
		case BuiltinStyleCode.GdiComment:
		case BuiltinStyleCode.ExtSelectClipRgn:
		case BuiltinStyleCode.ExtCreateFontIndirectW:
		case BuiltinStyleCode.CreateMonoBrush:
		case BuiltinStyleCode.CreateDibPatternBrushPt:
		case BuiltinStyleCode.ExtCreatePen:
		case BuiltinStyleCode.SetIcmMode:
		case BuiltinStyleCode.CreateColorSpace:
		case BuiltinStyleCode.SetColorSpace:
		case BuiltinStyleCode.PixelFormat:
		case BuiltinStyleCode.ForceUfiMapping:
		case BuiltinStyleCode.SetLayout:
		case BuiltinStyleCode.SetTextJustification:
		case BuiltinStyleCode.ColorMatchToTargetW:
		case BuiltinStyleCode.CreateColorSpaceW:
			break;
		// Unknown record types are logged by numeric value but, unlike the unsupported ones above,
		// do not set the pending flag.
		default:
			LogUnknownRecord(record.GetRecordType());
			break;
		}
		// A failure inside the drawer during this record also sets the pending flag.
		if (drawer.IsErrored()) {
			SetPendingState(true);
		}
		context.ProcessRecord(record);
	}
	private void LogUnsupportedRecord(BuiltinStyleCode recordType) {
		string name=EnumLabels.GetBuiltinStyleName(recordType);
		drawer.GetLogger().Layout().Log(LogLevel.Warning,LogCategory.Metafile,StringTable2.Lookup(-2076961510),name);
	}
	private void LogUnknownRecord(BuiltinStyleCode recordType) {
		drawer.GetLogger().Layout().Log(LogLevel.Warning,LogCategory.Metafile,StringTable2.Lookup(-2076961475),(int)recordType);
	}
	/// <summary>
	/// There are three routes. Raster operations the dispatcher treats as clip commands are painted
	/// straight through the dispatcher. Operations the writer cannot configure are logged, set
	/// pending and fall back to PaintShapeSafe. All others become a BitmapImage placed at the
	/// record's position.
	/// </summary>
	private void DrawBitmap(BitmapRecord record,int position) {
		if (DrawCommandDispatcher.IsClipCommand(record.GetRasterOperation())) {
			DrawCommandDispatcher.PaintShape(record,drawer,record.GetBits());
			return;
		}
		if (!drawer.GetContext().GetWriter().ConfigureFormat(record.GetRasterOperation(),record.HasSource())) {
			ReportUnsupportedOperation(record.GetRasterOperation());
			DrawCommandDispatcher.PaintShapeSafe(record,drawer,record.GetBits());
			return;
		}
		drawer.ApplyFeatureAt(new BitmapImage(record),position);
	}
	/// <summary>
	/// Logs the operation by its color name and sets pending; the caller still paints a fallback
	/// afterwards.
	/// </summary>
	private void ReportUnsupportedOperation(ColorCode operation) {
		drawer.GetLogger().Layout().Log(LogLevel.Warning,LogCategory.Metafile,StringTable2.Lookup(-2076961458),EnumLabels.GetColorName(operation));
		SetPendingState(true);
	}
	/// <summary>
	/// Each region record passes its map to the drawer. Fill uses the shape GetShapeAt returns for
	/// the record's version value, frame builds a NodeWriter2 from a shape and the record's height,
	/// invert uses a black writer, and paint uses the current brush.
	/// </summary>
	private void FillRegion(ObjectMapReader region) {
		drawer.AddMapFeatures(region.GetObjectMap(),null,GetState().GetShapeAt(region.GetVersion()));
	}
	private void FrameRegion(SectionReader2 region) {
		NodeWriter2 writer=new NodeWriter2(GetState().GetShapeAt(region.Width()),(float)region.Height());
		drawer.AddMapFeatures(region.Table(),writer,null);
	}
	private void InvertRegion(InvertRegionRecord region) {
		drawer.AddMapFeatures(region.GetRegion(),new NodeWriter2(ColorValue2.Black),null);
	}
	private void PaintRegion(MapRecordReader region) {
		drawer.AddMapFeatures(region.Map(),null,GetState().GetBrush());
	}
	/// <summary>
	/// Nothing is drawn when the current font size is zero, the style set is empty or the text is
	/// empty. Otherwise the opaque background is sent to the drawer before the text shape, so it
	/// sits beneath the text. The clip rectangle, when requested, is passed into the renderer.
	/// </summary>
	private void DrawText(FontSpec2 font,float scaleX,float scaleY,PathData2 text) {
		if (MathUtil.IsZero(GetState().Font.GetSize()) || GetState().GetStyleSet().IsEmpty() || text.IsEmpty()) {
			return;
		}
		PathData clip=PrepareTextBackground(text.GetOptions(),text.GetRectangle());
		ShapedLine line=text.Shape(GetState().GetPen(),GetState().Font,GetState().GetCount(),drawer.GetLogger().Metrics(),drawer.GetLogger().Source().GetFontProvider());
		System.Drawing.PointF origin=GetState().IsEmpty() ? GetState().GetOrigin() : text.GetReferencePoint();
		// The renderer is told whether the text carries explicit spacing by checking GetSpacing
		// against null.
		MetafileTextRenderer renderer=new MetafileTextRenderer(GetState(),line,origin,font,scaleX,scaleY,text.GetSpacing()!=null,clip);
		drawer.AddPolylineShape(renderer.GetShape(),renderer.GetPoints());
	}
	/// <summary>
	/// Two independent flags apply: Opaque fills the rectangle at once, and Clipped returns it as a
	/// clip path. With neither flag set, nothing is drawn and null is returned, meaning no clip.
	/// </summary>
	private PathData PrepareTextBackground(PathFlags options,System.Drawing.RectangleF rectangle) {
		if ((options & PathFlags.Opaque) !=0) {
			drawer.PlaceStyledRectangle(rectangle);
		}
		PathData clip=null;
		if ((options & PathFlags.Clipped) !=0) {
			clip=PathData.FromRectangle(rectangle);
		}
		return clip;
	}
	private void DrawTextRecord(PayloadReaderBase record) {
		DrawText(record.GetFont(),record.GetScaleX(),record.GetScaleY(),record.GetText());
	}
	/// <summary>
	/// Every text item in the record shares the record's font and scales, and each item goes
	/// through the early-return checks in DrawText on its own.
	/// </summary>
	private void DrawPolyText(PolyTextRecord record) {
		foreach (PathData2 text in record.GetTexts()) {
			DrawText(record.GetFont(),record.GetScaleX(),record.GetScaleY(),text);
		}
	}
	private void SetPixel(PixelRecord record) {
		drawer.DrawPointMarker(record.GetPoint(),record.GetColor());
	}
	/// <summary>
	/// Skipped when no styles are active or the reader has no points. Figures are built relative to
	/// the current origin, and each one is added to the drawer separately.
	/// </summary>
	private void DrawPolyDraw(PathGeometryReader reader) {
		if (GetState().GetStyleSet().IsEmpty() || reader.HasNoPoints()) {
			return;
		}
		foreach (PathFigure figure in reader.GetPaths(GetState().GetOrigin())) {
			drawer.AddFeature(figure,true,false);
		}
	}
	/// <summary>
	/// Paths are built relative to the current origin and handed to AddGeometry with true then
	/// false, in the places where DrawShape passes IsFilled then IsStroked.
	/// </summary>
	private void DrawPath(CachedPathBuilder path) {
		if (GetState().GetStyleSet().IsEmpty() || path.IsClosed()) {
			return;
		}
		drawer.AddGeometry(path.GetPath(GetState().GetOrigin()),true,false);
	}
	/// <summary>
	/// Fill and stroke flags come from the shape itself; an empty style set or an empty shape draws
	/// nothing.
	/// </summary>
	private void DrawShape(ElementBase shape) {
		if (GetState().GetStyleSet().IsEmpty()) {
			return;
		}
		if (shape.IsEmpty()) {
			return;
		}
		drawer.AddGeometry(shape.GetGeometry(),shape.IsFilled(),shape.IsStroked());
	}
	/// <summary>
	/// Gradients skip the style-set check and are committed directly as a finished shape.
	/// </summary>
	private void DrawGradient(GradientReader gradient) {
		drawer.CommitShape(gradient.CreateGradient());
	}
	public bool HasPendingState() {
		return pendingState;
	}
	private void SetPendingState(bool value) {
		pendingState=value;
	}
	/// <summary>
	/// Every helper reads state through here, so each sees the drawer context's state as it was
	/// before context.ProcessRecord runs for the current record.
	/// </summary>
	private ITextMeasurer GetState() {
		return drawer.GetContext().GetCurrentState();
	}
}
internal sealed class ModuloFunction : BinaryOperatorBase2
{
	public ModuloFunction() : base() {
	}
	/// <summary>
	/// A zero divisor yields a text result instead of a number. The remainder uses C# double %,
	/// which takes the sign of the dividend: -7 % 3 gives -1 and 7.5 % 2 gives 1.5. The decimals
	/// are the larger of the two operands' own counts, with zero for an argument that is not a
	/// MeasureContext. If the operands report 2 and 0, the result uses 2.
	/// </summary>
	protected override FieldResult Evaluate(ArgumentList2 arguments) {
		double dividend=arguments[0].ToDouble();
		double divisor=arguments[1].ToDouble();
		if (divisor==0.0) {
			return new TextAnnotation(StringTable2.Lookup(-2076818905));
		}
		MeasureContext left=arguments[0] as MeasureContext;
		MeasureContext right=arguments[1] as MeasureContext;
		int decimals=System.Math.Max(left!=null ? left.GetDecimals() : 0,right!=null ? right.GetDecimals() : 0);
		return MeasureContext.Create(arguments[0],arguments[1],dividend % divisor,decimals);
	}
	/// <summary>
	/// Exactly two arguments are accepted, and IsValidArgumentType admits only numbers.
	/// </summary>
	protected override int MinArgumentCount {
		get {
			return 2;
		}
	}
	protected override int MaxArgumentCount {
		get {
			return 2;
		}
	}
	protected override bool IsValidArgumentType(ModeFlag2 type) {
		return type==ModeFlag2.Number;
	}
}
/// <summary>
/// Wraps a parsed signed container with a SignatureVerifier that is created only when the container
/// has a signer. Without a signer, GetSignature returns null.
/// </summary>
internal sealed class DocumentWrapper
{
	private readonly SignedContainer container;
	private readonly SignatureVerifier verifier;
	public DocumentWrapper(SignedContainer container) {
		this.container=container;
		if (container.GetSigner()!=null) {
			verifier=new SignatureVerifier(container.GetSigner());
		}
	}
	/// <summary>
	/// Both parsing constructors turn any parse failure into DocumentFormatException. Its message
	/// appends the inner exception's full text, not only its message.
	/// </summary>
	public DocumentWrapper(byte[] data) : this(ParseContainer(data)) {
	}
	public DocumentWrapper(System.IO.Stream stream) : this(ParseContainer(stream)) {
	}
	private static SignedContainer ParseContainer(byte[] data) {
		try {
			return SignedContainer.Parse(data);
		}
		catch(System.Exception ex)
		{
			throw new DocumentFormatException(StringTable2.Lookup(-2077847678) + ex,ex);
		}
	}
	private static SignedContainer ParseContainer(System.IO.Stream stream) {
		try {
			return SignedContainer.Parse(AsnObject.Read(stream));
		}
		catch(System.Exception ex)
		{
			throw new DocumentFormatException(StringTable2.Lookup(-2077847678) + ex,ex);
		}
	}
	/// <summary>
	/// Returns the value from the content's version info. When a signature is present,
	/// ValidateSignature accepts only 0 or 1 here; when it is absent, it rejects exactly those two
	/// values.
	/// </summary>
	public int GetPageCount() {
		return container.GetContent().GetVersionInfo().GetValue();
	}
	/// <summary>
	/// Returns null when the content has no text parts. Otherwise the parts' texts are joined with
	/// no separator, and zero parts give an empty string.
	/// </summary>
	public string GetText() {
		if (container.GetContent().GetTextParts()==null) {
			return null;
		}
		System.Text.StringBuilder builder=new System.Text.StringBuilder();
		OwnerRef parts=container.GetContent().GetTextParts();
		for (int i=0; i < parts.Count(); i++) {
			builder.Append(parts[i].GetText());
		}
		return builder.ToString();
	}
	public LayoutSnapshot2 GetRawProperties() {
		if (container.GetContent().GetRawProperties()==null) {
			return null;
		}
		return new LayoutSnapshot2(container.GetContent().GetRawProperties());
	}
	public SignatureVerifier GetSignature() {
		return verifier;
	}
	/// <summary>
	/// The checks run in order and stop at the first failure, each one throwing SignatureException.
	/// They cover the issuer match (skipped when the document has no secondary info), a version
	/// value of 0 or 1, the algorithm name, the encoded parameters compared byte by byte, at least
	/// one of the two digest attributes, and the public key (skipped when the document has no key).
	/// </summary>
	public void ValidateSignature(SignedDocument document) {
		SignatureVerifier signature=GetSignature();
		if (signature!=null) {
			SignerKeyInfo keyInfo=signature.GetKeyInfo();
			if (document.GetSecondaryInfo()!=null && !document.GetSecondaryInfo().Equals(keyInfo.GetIssuer())) {
				throw new SignatureException(StringTable2.Lookup(-2077847643));
			}
			if (this.GetPageCount()!=0 && this.GetPageCount()!=1) {
				throw new SignatureException(StringTable2.Lookup(-2077847566));
			}
			if (!keyInfo.GetAlgorithm().Equals(document.GetMetadataName())) {
				throw new SignatureException(StringTable2.Lookup(-2077848062));
			}
			if (!ByteArrayHelper.AreEqual(document.GetSettings().GetEncoded(),keyInfo.GetParameters().GetEncoded())) {
				throw new SignatureException(StringTable2.Lookup(-2077847990));
			}
			ResourceKey2 key;
			// Only the presence of a digest attribute is checked; neither value is compared here.
			FontSetting digest=signature.GetOptions()[Algorithms.DigestAttribute];
			FontSetting digestV2=signature.GetOptions()[Algorithms.DigestAttributeV2];
			if (digest==null && digestV2==null) {
				throw new SignatureException(StringTable2.Lookup(-2077847907));
			}
			key=document.GetDocument().GetKey();
			if (key!=null && !key.Matches((AsnObject)keyInfo.GetPublicKey().GetData())) {
				throw new SignatureException(StringTable2.Lookup(-2077847891));
			}
		}
		else if (this.GetPageCount()==0 || this.GetPageCount()==1) {
			throw new SignatureException(StringTable2.Lookup(-2077847871));
		}
	}
	public byte[] GetBytes() {
		return container.GetEncoded();
	}
	/// <summary>
	/// Only the one looked-up format name rewraps the content in a SignedContentWriter, adding the
	/// verifier's source node when a verifier exists. Every other format encodes the container as
	/// parsed.
	/// </summary>
	public byte[] GetBytesByFormat(string format) {
		NodeBase2 node=container;
		if (StringTable2.Lookup(-2077906021).Equals(format)) {
			node=verifier==null ? new SignedContentWriter(container.GetContent()) : new SignedContentWriter(container.GetContent(),verifier.GetSource().ToNode());
		}
		return node.GetEncoded(format);
	}
}
/// <summary>
/// Stores and reports fax-related tag values in the sink's codec state, which is read as a
/// BufferDecoder. Tags it does not handle go to the base class.
/// </summary>
internal sealed class FaxImageFormatHandler : BitBuffer
{
	public FaxImageFormatHandler() : base() {
	}
	/// <summary>
	/// FAXMODE and FAXFILLFUNC return true at once, without marking a field bit or the dirty flag.
	/// The other handled tags store their value, then mark the tag's field bit and set DIRTYDIRECT.
	/// If the sink has no field for the tag, the value is still stored, but false is returned and
	/// the dirty flag is left alone.
	/// </summary>
	public override bool SetFaxParameter(ByteSink2 sink,TagId tag,TagValue[] values) {
		BufferDecoder state=sink.CodecState as BufferDecoder;
		switch (tag) {
		case TagId.FAXMODE:
			state.header=(FormatFlags)values[0].ToInt();
			return true;
		case TagId.FAXFILLFUNC:
			state.clock=values[0].Value() as ByteSink2.ClockSource;
			return true;
		// Group options are stored only when the directory's compression matches the group, but
		// the field bit below is set either way.
		case TagId.GROUP3OPTIONS:
			if (sink.Directory.Compression==ImageOptions.CCITTFAX3) {
				state.groupOptions=(BlockTable)values[0].ToInt();
			}
			break;
		case TagId.GROUP4OPTIONS:
			if (sink.Directory.Compression==ImageOptions.CCITTFAX4) {
				state.groupOptions=(BlockTable)values[0].ToInt();
			}
			break;
		case TagId.BADFAXLINES:
			state.version=values[0].ToUInt();
			break;
		case TagId.CLEANFAXDATA:
			state.window=(CleanStatus)values[0].ToShort();
			break;
		case TagId.CONSECUTIVEBADFAXLINES:
			state.flags=values[0].ToUInt();
			break;
		case TagId.FAXRECVPARAMS:
			state.size=values[0].ToUInt();
			break;
		case TagId.FAXSUBADDRESS:
			ByteSink2.CopyString(out state.label,values[0].ToString());
			break;
		case TagId.FAXRECVTIME:
			state.receiveTime=values[0].ToUInt();
			break;
		case TagId.FAXDCS:
			ByteSink2.CopyString(out state.title,values[0].ToString());
			break;
		default:
			return base.SetFaxParameter(sink,tag,values);
		}
		SortKey field=sink.FindField(tag);
		if (field!=null) {
			sink.SetFieldBit((int)field.GetBit());
		}
		else {
			return false;
		}
		sink.Flags|=TiffFlags.DIRTYDIRECT;
		return true;
	}
	/// <summary>
	/// Returns a one-element array filled from the codec state. Both group tags read the same
	/// groupOptions value.
	/// </summary>
	public override TagValue[] GetFaxParameter(ByteSink2 sink,TagId tag) {
		BufferDecoder state=sink.CodecState as BufferDecoder;
		TagValue[] result=new TagValue[1];
		switch (tag) {
		case TagId.FAXMODE:
			result[0].Set((object)state.header);
			break;
		case TagId.FAXFILLFUNC:
			result[0].Set((object)state.clock);
			break;
		case TagId.GROUP3OPTIONS:
		case TagId.GROUP4OPTIONS:
			result[0].Set((object)state.groupOptions);
			break;
		case TagId.BADFAXLINES:
			result[0].Set((object)state.version);
			break;
		case TagId.CLEANFAXDATA:
			result[0].Set((object)state.window);
			break;
		case TagId.CONSECUTIVEBADFAXLINES:
			result[0].Set((object)state.flags);
			break;
		case TagId.FAXRECVPARAMS:
			result[0].Set((object)state.size);
			break;
		case TagId.FAXSUBADDRESS:
			result[0].Set((object)state.label);
			break;
		case TagId.FAXRECVTIME:
			result[0].Set((object)state.receiveTime);
			break;
		case TagId.FAXDCS:
			result[0].Set((object)state.title);
			break;
		default:
			return base.GetFaxParameter(sink,tag);
		}
		return result;
	}
	/// <summary>
	/// Prints only values whose field bits are set, in a fixed order, each read from the codec
	/// state.
	/// </summary>
	public override void WriteFaxTags(ByteSink2 sink,System.IO.Stream output,PrintFlags flags) {
		BufferDecoder state=sink.CodecState as BufferDecoder;
		if (sink.IsFieldSet(73)) {
			// The separator starts as one string and switches to another after the first option is
			// printed, so later options are joined differently. The CCITTFAX4 branch prints at
			// most one option and so never switches.
			string separator=StringTable2.Lookup(-2076895500);
			if (sink.Directory.Compression==ImageOptions.CCITTFAX4) {
				ByteSink2.Print(output,StringTable2.Lookup(-2076468827));
				if ((state.groupOptions & BlockTable.UNCOMPRESSED)!=0) {
					ByteSink2.Print(output,StringTable2.Lookup(-2076468788),separator);
				}
			}
			else {
				ByteSink2.Print(output,StringTable2.Lookup(-2076468759));
				if ((state.groupOptions & BlockTable.ENCODING2D)!=0) {
					ByteSink2.Print(output,StringTable2.Lookup(-2076469232),separator);
					separator=StringTable2.Lookup(-2076729402);
				}
				if ((state.groupOptions & BlockTable.FILLBITS)!=0) {
					ByteSink2.Print(output,StringTable2.Lookup(-2076469190),separator);
					separator=StringTable2.Lookup(-2076729402);
				}
				if ((state.groupOptions & BlockTable.UNCOMPRESSED)!=0) {
					ByteSink2.Print(output,StringTable2.Lookup(-2076468788),separator);
				}
			}
			// The raw groupOptions value is passed twice, so the format string can show it in two
			// forms.
			ByteSink2.Print(output,StringTable2.Lookup(-2076469203),state.groupOptions,state.groupOptions);
		}
		if (sink.IsFieldSet(67)) {
			ByteSink2.Print(output,StringTable2.Lookup(-2076469163));
			// A window value outside the three named statuses prints no name, but its numeric form
			// below still prints.
			switch (state.window) {
			case CleanStatus.CLEAN:
				ByteSink2.Print(output,StringTable2.Lookup(-2076469125));
				break;
			case CleanStatus.REGENERATED:
				ByteSink2.Print(output,StringTable2.Lookup(-2076469130));
				break;
			case CleanStatus.UNCLEAN:
				ByteSink2.Print(output,StringTable2.Lookup(-2076469102));
				break;
			}
			ByteSink2.Print(output,StringTable2.Lookup(-2076469203),state.window,state.window);
		}
		if (sink.IsFieldSet(66)) {
			ByteSink2.Print(output,StringTable2.Lookup(-2076469064),state.version);
		}
		if (sink.IsFieldSet(68)) {
			ByteSink2.Print(output,StringTable2.Lookup(-2076469084),state.flags);
		}
		if (sink.IsFieldSet(69)) {
			ByteSink2.Print(output,StringTable2.Lookup(-2076468996),state.size);
		}
		if (sink.IsFieldSet(70)) {
			ByteSink2.Print(output,StringTable2.Lookup(-2076468469),state.label);
		}
		if (sink.IsFieldSet(71)) {
			ByteSink2.Print(output,StringTable2.Lookup(-2076468426),state.receiveTime);
		}
		if (sink.IsFieldSet(72)) {
			ByteSink2.Print(output,StringTable2.Lookup(-2076468406),state.title);
		}
	}
}
/// <summary>
/// Splits an element tree into TextSpan chunks of serialized HTML measured against 8192 encoded
/// bytes. For each chunk it records which element ids must be reopened before it and closed after
/// it. openIds, position and currentId are shared across the recursive Split calls.
/// </summary>
internal sealed class HtmlChunker
{
	private readonly ZenbeMex.Saving.HtmlSaveOptions saveOptions;
	private readonly LayoutContext7 context;
	private readonly int partIndex;
	private readonly System.Collections.Generic.List<TextSpan> chunks;
	private readonly System.Collections.Generic.List<string> openIds;
	private string position;
	private string currentId;
	private HtmlChunker(ZenbeMex.Saving.HtmlSaveOptions saveOptions,LayoutContext7 context,int partIndex) {
		this.saveOptions=saveOptions;
		this.context=context;
		this.partIndex=partIndex;
		chunks=new System.Collections.Generic.List<TextSpan>();
		openIds=new System.Collections.Generic.List<string>();
		position=string.Empty;
		currentId=string.Empty;
	}
	/// <summary>
	/// Split removes the children it emits from root's tree, so this call changes the tree. Merge
	/// then joins neighbouring chunks.
	/// </summary>
	internal static System.Collections.Generic.List<TextSpan> SplitDocument(ZenbeMex.Saving.HtmlSaveOptions saveOptions,LayoutContext7 context,int partIndex,ElementNode4 root,int offset) {
		HtmlChunker chunker=new HtmlChunker(saveOptions,context,partIndex);
		chunker.Split(root,offset);
		chunker.Merge();
		return chunker.chunks;
	}
	/// <summary>
	/// Measures each child element's serialized HTML in the save encoding. A child over 8192 bytes
	/// that has an id is recursed into and kept in the tree, except the one named element holding a
	/// single text node, which is emitted whole. Any other child becomes one chunk and is removed.
	/// </summary>
	private void Split(ElementNode4 element,int offset) {
		position=StringTable2.Lookup(-2076887290);
		currentId=element.GetAttributes()[StringTable2.Lookup(-2076252665)].Value();
		string html;
		ElementNode4 child;
		int index,tagLength;
		TreeNode3 node;
		Attribute3 idAttribute=element.GetAttributes()[StringTable2.Lookup(-2076252665)];
		// openIds collects the ids opened since the last chunk. The next chunk receives a copy and
		// the list is then cleared, so later chunks start with none until another element is
		// entered.
		openIds.Add(idAttribute.Value());
		int firstChunk=chunks.Count;
		index=0;
		// Non-element children are not removed here; the loop steps past them and leaves them in
		// place.
		while (index < element.GetChildren2().Count()) {
			node=element.GetChildren2()[index];
			if (node is ElementNode4) {
				child=(ElementNode4)node;
				html=ExportHelpers.SaveToHtmlString(child,saveOptions);
				Attribute3 childId=child.GetAttributes()[StringTable2.Lookup(-2076252665)];
				if (saveOptions.Encoding.GetByteCount(html) > 8192 && childId !=null) {
					if (child.GetName2()==StringTable2.Lookup(-2076940222) && child.GetChildren2().Count()==1 && child.GetChildren2()[0] is TextNode2) {
						TextSpan chunk=new TextSpan(html,saveOptions.Encoding.GetByteCount(html),position,currentId,new System.Collections.Generic.List<string>(openIds),partIndex,offset);
						chunks.Add(chunk);
						// Removing the child shifts the next sibling into the current index, so
						// index is not advanced here. The recursive branch keeps the child and
						// advances instead.
						element.GetChildren2().Remove(child);
						openIds.Clear();
					}
					else {
						// The child's start offset skips its opening tag, which ends at the first
						// '>' and is counted in encoded bytes. For '<div id="a">' in a one-byte
						// encoding that is 12, so the child's content starts 12 bytes after
						// offset.
						tagLength=html.IndexOf('>')+1;
						string openingTag=html.Substring(0,tagLength);
						tagLength=saveOptions.Encoding.GetByteCount(openingTag);
						this.Split(child,offset+tagLength);
						index++;
					}
				}
				else {
					// A child this large but without an id is not split further; it is emitted
					// whole with a hint warning.
					if (saveOptions.Encoding.GetByteCount(html) > 8192) {
						context.Warn(ZenbeMex.WarningType.Hint,StringTable2.Lookup(-2076252585));
					}
					TextSpan chunk=new TextSpan(html,saveOptions.Encoding.GetByteCount(html),position,currentId,new System.Collections.Generic.List<string>(openIds),partIndex,offset);
					chunks.Add(chunk);
					element.GetChildren2().Remove(child);
					openIds.Clear();
				}
				// Offset advances by the child's full serialized size, measured before any
				// recursion removed its children.
				offset+=saveOptions.Encoding.GetByteCount(html);
			}
			else {
				index++;
			}
		}
		// The first chunk produced under this element gets its id added and the last chunk
		// produced gets it as a closing id, so the element can be reopened and closed
		// around its chunks. If this element itself produced no chunks, neither is added.
		if (chunks.Count > firstChunk) {
			chunks[firstChunk].GetItems().Add(currentId);
			chunks[chunks.Count-1].GetClosingIds().Add(currentId);
		}
		// After the children, position and currentId are set again. The caller's loop keeps these
		// values, so later chunks in the parent record this element's id and the second position
		// value.
		position=StringTable2.Lookup(-2076887242);
		currentId=element.GetAttributes()[StringTable2.Lookup(-2076252665)].Value();
	}
	/// <summary>
	/// Keeps the first chunk, then absorbs each following chunk into the last kept one. A chunk is
	/// kept separate when it opens ids, when the last kept chunk closes ids, or when the two
	/// chunks' GetOffset values sum to more than 8192. An empty list is left as it is.
	/// </summary>
	private void Merge() {
		if (chunks.Count==0) {
			return;
		}
		System.Collections.Generic.List<TextSpan> merged=new System.Collections.Generic.List<TextSpan>();
		merged.Add(chunks[0]);
		for (int i=1; i < chunks.Count; i++) {
			TextSpan current=chunks[i];
			TextSpan last=merged[merged.Count-1];
			if (current.GetItems().Count > 0 || current.GetOffset()+last.GetOffset() > 8192 || last.GetClosingIds().Count > 0) {
				merged.Add(current);
			}
			else {
				last.Absorb(current);
			}
		}
		// The list is replaced in place, so SplitDocument returns the merged result through the
		// same field.
		chunks.Clear();
		chunks.AddRange(merged);
	}
}
