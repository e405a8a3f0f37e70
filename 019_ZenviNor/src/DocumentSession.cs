/*
 * Keeps one font's tables in a shared ReportContext and answers glyph, name, metric and layout
 * queries from them. The tables come either from the parameterless constructor, which builds an
 * empty set plus a framed placeholder glyph, or one at a time through RegisterHandler as tags are
 * read. Name strings flow from the resource table into cached fields through OnResourceChanged,
 * and the setters write them back. Glyph requests go first to a substitute document, loaded lazily
 * from the page-margins binding, and otherwise fall back to the local rasterizer and link table.
 * AddShape appends a glyph by growing the offset buffer, the width entries and the glyph counter
 * together.
 */
using System;
using System.Collections.Generic;

internal class DocumentSession : CadDocument
{
	/// <summary>
	/// Handed out by GetPalette; MeasureText uses it to turn each character into a glyph key.
	/// </summary>
	private GlyphMapper2 glyphMapper;
	/// <summary>
	/// Created on the first GetBounds call and reused after that; the creation is not locked.
	/// </summary>
	private TextMetricsProvider metricsProvider;
	private ReportContext context;
	private FontProgram fontProgram;
	/// <summary>
	/// Stays null when the context has no page-margins binding; Parent returns this field, and a
	/// non-null value sends glyph lookups to it.
	/// </summary>
	private CadDocument substituteDocument;
	/// <summary>
	/// Set after the first load attempt, whether or not a substitute was found, so the binding is
	/// read at most once.
	/// </summary>
	private bool substituteLoaded;
	private string title;
	private string description;
	private string name;
	/// <summary>
	/// Always derived from name by ParseStyle, except for the zero value set by the table-wrapping
	/// constructor.
	/// </summary>
	private FontStyle2 fontStyle;
	private SpellingDictionary startDictionary;
	private SpellingDictionary endDictionary;
	/// <summary>
	/// Each lazily built field has its own lock, so building one does not block the others.
	/// </summary>
	private object substituteLock = new object();
	private object startLock = new object();
	private object endLock = new object();
	/// <summary>
	/// Filled by RegisterHandler in call order, duplicates included.
	/// </summary>
	private List<string> registeredNames = new List<string>();

	/// <summary>
	/// Copies nothing from other: only the initialized fields (locks, name list) are set, and every
	/// table and the context stay null.
	/// </summary>
	internal DocumentSession(DocumentSession other)
	{
	}

	internal DocumentSession()
	{
		// The tables must exist before the frame below is added, because AddShape reads the
		// rasterizer, font face, paragraph style, shape list and text frame.
		this.glyphMapper = new GlyphMapper2(this);
		this.context = ReportContext.CreateEmpty();
		this.context.SetImageSource(new DrawingHeader(context, this));
		// The image source has to be set before the frame, since its maximum record size gives the
		// frame height.
		this.context.GetImageSource().SetDepth(1);
		this.context.SetShapeList(new GlyphBounds(this.context, this));
		this.context.SetTextFrame(new CadAuxiliaryTable(context, this));
		this.context.SetFontFace(new RasterHeaderRecord(this.context, this));
		this.context.SetStyleBook(new StateBlock(context, this));
		this.context.SetMediaTrack(new ResourceTable2(this.context, this));
		// Only this table gets the change handler, so edits to the names update the cached title,
		// description and style.
		this.context.GetMediaTrack().AddChangedHandler(this.OnResourceChanged);
		this.context.SetLinkTable(new StringTableBlock2(this.context, this));
		this.context.SetColorPalette(new RecordTable2(this.context, this));
		this.context.SetParagraphStyle(new ArrayDataRecord(this.context, this));
		this.context.SetAudioClip(new GlyphRasterizer(this.context, this));
		// Builds the placeholder glyph at index 0: an outer rectangle 600 wide and as tall as the
		// maximum record size, and an inner rectangle inset by 5. Each contour starts with a
		// CoordinatePoint, continues with Point2D2 points and ends with a Point2D5 back at its
		// start. With height H the inner corners are (5,5), (595,5), (595,H-5) and (5,H-5).
		DrawingModel frame = new DrawingModel();
		frame.SetOffsetX(600);
		frame.GetShapes().GetSegments().Add(new CoordinatePoint(0d, 0d));
		frame.GetShapes().GetSegments().Add(new Point2D2(0d, this.context.GetImageSource().GetMaxRecordSize()));
		frame.GetShapes().GetSegments().Add(new Point2D2(frame.GetOffsetX(), this.context.GetImageSource().GetMaxRecordSize()));
		frame.GetShapes().GetSegments().Add(new Point2D2(frame.GetOffsetX(), 0d));
		frame.GetShapes().GetSegments().Add(new Point2D5(0d, 0d));
		int inset = 5;
		frame.GetShapes().GetSegments().Add(new CoordinatePoint(inset, inset));
		frame.GetShapes().GetSegments().Add(new Point2D2(frame.GetOffsetX() - inset, inset));
		frame.GetShapes().GetSegments().Add(new Point2D2(frame.GetOffsetX() - inset, this.context.GetImageSource().GetMaxRecordSize() - inset));
		frame.GetShapes().GetSegments().Add(new Point2D2(inset, this.context.GetImageSource().GetMaxRecordSize() - inset));
		frame.GetShapes().GetSegments().Add(new Point2D5(inset, inset));
		this.AddShape(frame);
		this.context.GetColorPalette().Apply(65535, 0);
	}

	/// <summary>
	/// Wraps an existing context and registers no change handler, so the cached names stay null
	/// until the setters or RegisterHandler fill them.
	/// </summary>
	internal DocumentSession(FontProgram program, ReportContext reportContext)
	{
		this.glyphMapper = new GlyphMapper2(this);
		this.context = reportContext;
		this.fontProgram = program;
		this.fontStyle = (FontStyle2)0;
	}

	/// <summary>
	/// Copies a changed name entry from the resource table into the matching cached field. Family
	/// sets description, FullName sets both title and the start dictionary, PostScriptName sets the
	/// end dictionary, and Subfamily sets name and recomputes the style. Any other kind is ignored.
	/// </summary>
	private void OnResourceChanged(object sender, EventArgs e)
	{
		ResourceTable2.ResourceChangedEventArgs args = e as ResourceTable2.ResourceChangedEventArgs;
		switch (args.Kind)
		{
			case ResourceTable2.ResourceKind.Family:
				{
					this.description = this.Core().GetMediaTrack().GetString(ResourceTable2.ResourceKind.Family);
					break;
				}
			case ResourceTable2.ResourceKind.PostScriptName:
				{
					this.endDictionary = this.Core().GetMediaTrack().GetRecords(ResourceTable2.ResourceKind.PostScriptName);
					break;
				}
			case ResourceTable2.ResourceKind.FullName:
				{
					this.title = this.Core().GetMediaTrack().GetString(ResourceTable2.ResourceKind.FullName);
					this.startDictionary = this.Core().GetMediaTrack().GetRecords(ResourceTable2.ResourceKind.FullName);
					break;
				}
			case ResourceTable2.ResourceKind.Subfamily:
				{
					this.name = this.Core().GetMediaTrack().GetString(ResourceTable2.ResourceKind.Subfamily);
					this.fontStyle = ParseStyle(this.name);
					break;
				}
			default:
				break;
		}
	}

	/// <summary>
	/// Returns true only when the media track and report section both exist and the section's
	/// result count and data length equal the fixed values. Otherwise it returns false for a null
	/// description and runs substring tests on the description. Because &amp;&amp; binds tighter
	/// than ||, the first two substring tests each decide the result alone, while the third counts
	/// only together with the four tag-byte comparisons.
	/// </summary>
	internal bool IsLocked()
	{
		if (this.Core().GetMediaTrack() == null ||
			 this.Core().GetReportSection() == null ||
			 this.Core().GetReportSection().GetResult().Count != 441 ||
			 this.Core().GetReportSection().GetData().Length != 36963)
		{
			if (this.GetDescription() != null)
				return this.GetDescription().IndexOf("WORLDS Indus") > -1 ||
						this.GetDescription().IndexOf("Finanse-Doradca") > -1 ||
						this.GetDescription().IndexOf("CorelDRAW_Basic_2007") > -1 &&
						 this.Core().GetStyleBook().GetTagBytes()[0] == 68 &&
						 this.Core().GetStyleBook().GetTagBytes()[1] == 89 &&
						 this.Core().GetStyleBook().GetTagBytes()[2] == 78 &&
						 this.Core().GetStyleBook().GetTagBytes()[3] == 65;
			return false;
		}

		return true;
	}

	/// <summary>
	/// Reads and writes the parent of the rasterizer's reader; CreateCopy uses the setter to carry
	/// the source's image-source reader over.
	/// </summary>
	internal SceneNode2 ReadSelection()
	{
		return this.Core().GetAudioClip().GetReader().GetParent();
	}

	internal void WriteSelection(SceneNode2 node)
	{
		this.Core().GetAudioClip().GetReader().SetParent(node);
	}

	public virtual ReportContext Core()
	{
		return this.context;
	}

	public virtual void Core(ReportContext reportContext)
	{
		this.context = reportContext;
	}

	/// <summary>
	/// Triggers the one-time substitute load, so the first call may parse the binding bytes.
	/// </summary>
	public virtual CadDocument Parent()
	{
		this.EnsureSubstituteLoaded();
		return this.substituteDocument;
	}

	public override FontFileType GetStyle()
	{
		return FontFileType.TTF;
	}

	public override string GetDescription()
	{
		return this.description;
	}

	/// <summary>
	/// Sets the cached description and, when a resource table exists, stores the value as the
	/// Family entry.
	/// </summary>
	public override void SetVersion(string value)
	{
		this.description = value;
		if (this.Core().GetMediaTrack() != null)
			this.Core().GetMediaTrack().SetValue(ResourceTable2.ResourceKind.Family, this.description);
	}

	public override string GetName()
	{
		return this.name;
	}

	/// <summary>
	/// Recomputes the style from the new name before storing it as the Subfamily entry.
	/// </summary>
	public override void SetName(string value)
	{
		this.name = value;
		this.fontStyle = ParseStyle(this.name);
		if (this.Core().GetMediaTrack() != null)
			this.Core().GetMediaTrack().SetValue(ResourceTable2.ResourceKind.Subfamily, this.name);
	}

	public override FontStyle2 GetTemplate()
	{
		return this.fontStyle;
	}

	public override string GetTitle()
	{
		return this.title;
	}

	/// <summary>
	/// A null title is cached but never written to the table, so the table keeps its previous
	/// FullName.
	/// </summary>
	public override void SetCaption(string value)
	{
		this.title = value;
		if (this.Core().GetMediaTrack() != null)
			if (this.title != null)
				this.Core().GetMediaTrack().SetValue(ResourceTable2.ResourceKind.FullName, this.title);
	}

	/// <summary>
	/// Double-checked lock: when no dictionary exists yet, one is built from the current title
	/// once, and later calls return it without locking.
	/// </summary>
	public override SpellingDictionary GetStartPoint()
	{
		if (this.startDictionary == default(SpellingDictionary))
			lock (this.startLock)
				if (this.startDictionary == default(SpellingDictionary))
					this.startDictionary = new SpellingDictionary(this.GetTitle());
		return this.startDictionary;
	}

	public override void SetBounds(SpellingDictionary value)
	{
		this.startDictionary = value;
	}

	/// <summary>
	/// Built from the title just like the start dictionary, unless a PostScriptName change or
	/// SetOrigin has set it first.
	/// </summary>
	public override SpellingDictionary GetEndPoint()
	{
		if (this.endDictionary == default(SpellingDictionary))
			lock (this.endLock)
				if (this.endDictionary == default(SpellingDictionary))
					this.endDictionary = new SpellingDictionary(this.GetTitle());
		return this.endDictionary;
	}

	public override void SetOrigin(SpellingDictionary value)
	{
		this.endDictionary = value;
	}

	/// <summary>
	/// The glyph count is the font face's primary width, which AddShape raises by one for each new
	/// glyph; it is 0 when there is no font face.
	/// </summary>
	public override int GetCount()
	{
		if (this.Core().GetFontFace() == null)
			return 0;
		return this.Core().GetFontFace().GetPrimaryWidth();
	}

	public bool HasEmbeddedData()
	{
		return this.Core().GetColorPalette().Get(0x3, 0x0).Length != 0;
	}

	/// <summary>
	/// Wraps the context in use at the first call; swapping the context later through Core does not
	/// replace this provider.
	/// </summary>
	public override IGeometryMath GetBounds()
	{
		if (this.metricsProvider == default(TextMetricsProvider))
			this.metricsProvider = new TextMetricsProvider(this.Core());
		return this.metricsProvider;
	}

	public override IEntryTable GetPalette()
	{
		return this.glyphMapper;
	}

	public override LayerSet GetLayers()
	{
		return LayerSet.FontMetricsFontMetrics;
	}

	public override FontProgram GetSettings()
	{
		return this.fontProgram;
	}

	/// <summary>
	/// A blank session already holds the framed placeholder glyph, so its count starts at 1.
	/// </summary>
	public static CadDocument Create()
	{
		return new DocumentSession();
	}

	/// <summary>
	/// Builds a blank session and, when the input is a DocumentSession, copies its settings onto
	/// the blank session's own tables. Any other document type returns the blank session unchanged.
	/// Only when copyTables holds true are the reader and the raw bytes of the three optional
	/// tables copied, each into a freshly created table object.
	/// </summary>
	public static CadDocument CreateCopy(CadDocument document, BoolHolder copyTables)
	{
		DocumentSession copy = new DocumentSession();
		DocumentSession source = document as DocumentSession;
		if (source != null)
		{
			if (copyTables.GetValue())
			{
				copy.WriteSelection(source.Core().GetImageSource().GetReader());
				if (source.Core().GetFormControl() != null)
				{
					copy.Core().SetFormControl(new ShortDataRecord(copy.Core(), copy));
					byte[] formBytes;
					uint formOffset;
					uint formLength;
					source.Core().GetFormControl().GetBytes(out formBytes, out formOffset, out formLength);
					copy.Core().GetFormControl().RawData = formBytes;
				}
				if (source.Core().GetTableGrid() != null)
				{
					copy.Core().SetTableGrid(new CompressedPayload(copy.Core(), copy));
					byte[] gridBytes;
					uint gridOffset;
					uint gridLength;
					source.Core().GetTableGrid().GetBytes(out gridBytes, out gridOffset, out gridLength);
					copy.Core().GetTableGrid().Data = gridBytes;
				}
				if (source.Core().GetReportSection() != null)
				{
					copy.Core().SetReportSection(new CompressedDataObject(copy.Core(), copy));
					byte[] sectionBytes;
					uint sectionOffset;
					uint sectionLength;
					source.Core().GetReportSection().GetBytes(out sectionBytes, out sectionOffset, out sectionLength);
					copy.Core().GetReportSection().compressedBytes = sectionBytes;
				}
			}
			// These copies work because the blank session's constructor already created a font
			// face, image source and style book.
			if (source.Core().GetFontFace() != null)
			{
				copy.Core().GetFontFace().SetMargin(source.Core().GetFontFace().GetMargin());
				copy.Core().GetFontFace().SetSpacing(source.Core().GetFontFace().GetSpacing());
				copy.Core().GetFontFace().SetStride(source.Core().GetFontFace().GetStride());
				copy.Core().GetFontFace().SetPadding(source.Core().GetFontFace().GetPadding2());
				copy.Core().GetFontFace().SetFlags(source.Core().GetFontFace().GetFlags());
				copy.Core().GetFontFace().SetOffset(source.Core().GetFontFace().GetOffset());
			}
			if (source.Core().GetImageSource() != null)
			{
				copy.Core().GetImageSource().SetHeaderState(source.Core().GetImageSource().GetHeaderState());
				copy.Core().GetImageSource().SetHeaderKind(source.Core().GetImageSource().GetHeaderKind());
				copy.Core().GetImageSource().SetLayerCount(source.Core().GetImageSource().GetLayerCount());
				copy.Core().GetImageSource().SetColorIndex(source.Core().GetImageSource().GetColorIndex());
				copy.Core().GetImageSource().SetPrecision(source.Core().GetImageSource().GetPrecision());
				copy.Core().GetImageSource().SetLineWidth(source.Core().GetImageSource().GetLineWidth());
				copy.Core().GetImageSource().SetRotation(source.Core().GetImageSource().GetRotation());
			}
			if (source.Core().GetStyleBook() != null)
			{
				copy.Core().GetStyleBook().CopyFrom(source.Core().GetStyleBook());
				// After copying, the style book's frame mode is always forced to 8.
				copy.Core().GetStyleBook().SetFrameMode(8);
			}
			// Six name kinds are copied, and an entry the source lacks keeps the blank session's
			// value.
			if (source.Core().GetMediaTrack() != null)
			{
				DocumentSession.CopyName(copy, source, ResourceTable2.ResourceKind.Family);
				DocumentSession.CopyName(copy, source, ResourceTable2.ResourceKind.Subfamily);
				DocumentSession.CopyName(copy, source, ResourceTable2.ResourceKind.UniqueId);
				DocumentSession.CopyName(copy, source, ResourceTable2.ResourceKind.FullName);
				DocumentSession.CopyName(copy, source, ResourceTable2.ResourceKind.Version);
				DocumentSession.CopyName(copy, source, ResourceTable2.ResourceKind.PostScriptName);
			}
		}
		return copy;
	}

	private static void CopyName(DocumentSession target, DocumentSession source, ResourceTable2.ResourceKind kind)
	{
		string value = source.Core().GetMediaTrack().GetString(kind);
		if (value != null)
			target.Core().GetMediaTrack().SetValue(kind, value);
	}

	public override ISurfaceSource GetResources()
	{
		return new SessionWrapper(this);
	}

	/// <summary>
	/// A composite first adds each of its components, and then itself, so a component gets a lower
	/// index than the composite.
	/// </summary>
	public ushort AddShape(DrawingModel model)
	{
		if (model is CloneableItemSet)
		{
			foreach (ResourcePair2 pair in ((CloneableItemSet)model).GetItems())
			{
				this.AddShape(pair.GetPrimary());
			}
		}
		// A null rasterizer skips the cache lookup and falls through to return 0.
		if (this.Core().GetAudioClip() != null)
		{
			// A glyph already cached returns its existing index and adds nothing to the tables.
			if (this.Core().GetAudioClip().IsGlyphCached(model))
				return this.Core().GetAudioClip().GetCachedGlyphIndex(model);
			// The current glyph count becomes the new glyph's index; with the placeholder alone it
			// is 1.
			ushort index = this.Core().GetFontFace().GetPrimaryWidth();
			ushort count;
			byte[] data;
			bool added;
			this.Core().GetAudioClip().GetGlyphData(model, out data, out added);
			// Seeds the offset buffer with 0 so each glyph's end offset is the previous entry plus
			// its data length.
			if (this.Core().GetParagraphStyle().GetBuffer().GetCount() == 0)
				this.Core().GetParagraphStyle().GetBuffer().Add(0);
			if (added)
			{
				// For example, with buffer [0], 120 bytes of data give [0,120], and a further 80
				// bytes give [0,120,200].
				uint lastOffset = this.Core().GetParagraphStyle().GetBuffer().GetAt(this.Core().GetParagraphStyle().GetBuffer().GetCount() - 1);
				this.Core().GetParagraphStyle().GetBuffer().Add((uint)((long)lastOffset + data.Length));
				GlyphBounds bounds = this.Core().GetShapeList();
				bounds.SetUnitWidth((ushort)(bounds.GetUnitWidth() + 1));
				this.Core().GetTextFrame().GetEntries().Add(new CadAuxiliaryTable.TableEntry((ushort)model.GetOffsetX(), (short)model.GetMinX()));
				RasterHeaderRecord header = this.Core().GetFontFace();
				count = header.GetPrimaryWidth();
				header.SetPrimaryWidth((ushort)(count + 1));
			}
			// When the rasterizer reports nothing added, the index is still returned but no
			// counter changes.
			return index;
		}
		return 0;
	}

	/// <summary>
	/// Only IntegerKey and StringToken keys resolve; any other key yields null.
	/// </summary>
	public override DrawingModel Render(EquatableKey key, TransformSettings settings)
	{
		DrawingModel model = null;
		IntegerKey integerKey = key as IntegerKey;
		if (integerKey != null)
			model = this.GetShape(integerKey.GetValue(), settings);
		StringToken token;
		if ((token = key as StringToken) != null)
			model = this.GetShape(token.GetValue(), settings);
		return model;
	}

	/// <summary>
	/// With a substitute document the name is looked up there and scaled. Otherwise the link table
	/// maps it to an index. With neither, the result is null.
	/// </summary>
	public DrawingModel GetShape(string glyphName, TransformSettings settings)
	{
		DrawingModel model = null;
		if (this.Parent() != null)
		{
			model = ((TextFont3)this.Parent()).GetShape(glyphName);
			this.ApplyScale(model, settings);
		}
		else
			if (this.Core().GetLinkTable() != null)
		{
			int index = this.Core().GetLinkTable().GetIndex(glyphName);
			model = this.GetShape(index, settings);
		}
		return model;
	}

	/// <summary>
	/// A substitute glyph is scaled here, while a local glyph gets the settings passed straight to
	/// the rasterizer.
	/// </summary>
	public DrawingModel GetShape(int index, TransformSettings settings)
	{
		DrawingModel model = null;
		if (this.Parent() != null)
		{
			model = ((TextFont3)this.Parent()).GetShape(index);
			this.ApplyScale(model, settings);
		}
		else
		{
			model = this.Core().GetAudioClip().GetGlyph(index, settings);
		}
		return model;
	}

	/// <summary>
	/// One IntegerKey per glyph, from 0 up to the count minus 1; the count is read again on every
	/// pass.
	/// </summary>
	public override EquatableKey[] GetItems()
	{
		EquatableKey[] keys = new EquatableKey[this.GetCount()];
		int position = 0;
		for (int index = 0; index < this.GetCount(); index++)
		{
			keys[position] = new IntegerKey(index);
			position++;
		}
		return keys;
	}

	/// <summary>
	/// Keys of any other type are ignored silently.
	/// </summary>
	public virtual void ApplyStyle(EquatableKey key, ListenerCollection listeners)
	{
		IntegerKey integerKey = key as IntegerKey;
		if (integerKey != null)
		{
			this.ApplyStyle(integerKey.GetValue(), listeners);
			return;
		}
		StringToken token = key as StringToken;
		if (token != null)
		{
			this.ApplyStyle(token.GetValue(), listeners);
		}
	}

	/// <summary>
	/// A substitute document makes this throw. Without a link table, a string key does nothing.
	/// </summary>
	public void ApplyStyle(string glyphName, ListenerCollection listeners)
	{
		if (this.Parent() != null)
		{
			throw new NotImplementedException("FreezePropertyChange not supported for: SubstFont");
		}
		if (this.Core().GetLinkTable() != null)
		{
			int index = this.Core().GetLinkTable().GetIndex(glyphName);
			this.ApplyStyle(index, listeners);
		}
	}

	public void ApplyStyle(int index, ListenerCollection listeners)
	{
		if (this.Parent() != null)
		{
			throw new NotImplementedException("FreezePropertyChange not supported for: SubstFont");
		}
		else
		{
			this.Core().GetAudioClip().ReadCompositeComponents(index, listeners);
		}
	}

	/// <summary>
	/// Falls back to the base keys when the layout node or the style sheet is missing, or when no
	/// substitution scheme matches the text. Otherwise it returns one key per entry in the
	/// substituted run.
	/// </summary>
	public override EquatableKey[] GetKeysForText(string text)
	{
		if (this.context.GetLayoutNode() == null || this.context.GetStyleSheet() == null)
		{
			return base.GetKeysForText(text);
		}
		FormatDetector6.CharClass charClass;
		string scheme = FormatDetector6.DetectCharsetDetailed(this, EntityHandle2.SubstConstraints, text, out charClass);
		if (scheme == null)
		{
			return base.GetKeysForText(text);
		}
		GlyphRun run = new GlyphRun(new LayoutBuilder().BuildRuns(text, this), this);
		DocumentSession.ApplySubstitution(this, EntityHandle2.SubstConstraints, run, scheme, charClass);
		List<EquatableKey> keys = new List<EquatableKey>();
		foreach (SequencedEntry entry in run.GetRuns())
		{
			keys.Add(entry.GetKey());
		}
		return keys.ToArray();
	}

	/// <summary>
	/// Runs the same steps as GetKeysForText, then applies the document's internal substitutions
	/// when a document table exists, and then the transforms. A flipped run also gets its
	/// transforms accumulated.
	/// </summary>
	public GlyphRun BuildLayout(string text, TransformSettings settings)
	{
		if (this.context.GetLayoutNode() == null || this.context.GetStyleSheet() == null)
		{
			return new GlyphRun(text, this);
		}
		FormatDetector6.CharClass charClass;
		string scheme = FormatDetector6.DetectCharsetDetailed(this, EntityHandle2.SubstConstraints, text, out charClass);
		if (scheme == null)
		{
			return new GlyphRun(text, this);
		}
		GlyphRun run = new GlyphRun(new LayoutBuilder().BuildRuns(text, this), this);
		DocumentSession.ApplySubstitution(this, EntityHandle2.SubstConstraints, run, scheme, charClass);
		if (this.context.GetDocument() != null)
			DocumentSession.ApplySubstitution(this, EntityHandle2.InternalSubstConstraints, run, scheme, charClass);
		TransformApplier applier = new TransformApplier(this);
		applier.ApplyTransforms(run, settings);
		if (run.IsFlipped())
		{
			applier.AccumulateTransforms(run);
		}
		return run;
	}

	/// <summary>
	/// Scale is size over units per em; for example, 12 over 1000 gives 0.012, so an advance of 600
	/// becomes 7.2. A zero scale leaves the shape untouched, but the model scale is always set to
	/// the advance minus the right bound.
	/// </summary>
	private void ApplyScale(DrawingModel model, TransformSettings settings)
	{
		double scale = this.ToScaledSize(settings.GetSize()).GetScale();
		if (scale != 0)
		{
			AffineMatrix matrix = new AffineMatrix(new double[] { scale, 0, 0, scale, 0, 0 });
			model.TransformShapes(matrix);
			model.SetOffsetX(model.GetOffsetX() * scale);
			model.SetOffsetY(0);
		}
		model.SetScale(model.GetOffsetX() - model.GetBounds().MaxX);
	}

	/// <summary>
	/// Each character's projected width is normalized to 1000 units per em, then scaled by
	/// fontSize. For example, 1024 units at 2048 per em gives 500, and at font size 10 that is 5.
	/// Characters without a key add nothing, and with no color palette the result is 0.
	/// </summary>
	public override double MeasureText(string text, double fontSize, TransformSettings settings)
	{
		double width = 0;
		if (this.Core().GetColorPalette() != null)
		{
			for (int index = 0; index < text.Length; index++)
			{
				EquatableKey key = this.GetPalette().GetEntryCopy(text[index]);
				if (key != null)
				{
					width += ((double)this.GetBounds().Project(key, settings) / this.GetBounds().GetUnitsPerEm()) * 1000;
				}
			}
		}
		return width * fontSize / 1000;
	}

	/// <summary>
	/// The level is the size rounded to the nearest integer, and the scale keeps the exact
	/// fraction.
	/// </summary>
	internal ViewportState ToScaledSize(float size)
	{
		ViewportState state = new ViewportState();
		state.SetLevel((int)Math.Round(size));
		state.SetScale(size / this.GetBounds().GetUnitsPerEm());
		return state;
	}

	/// <summary>
	/// Double-checked so that concurrent callers parse the binding only once; the flag is set even
	/// when nothing was loaded.
	/// </summary>
	private void EnsureSubstituteLoaded()
	{
		if (!this.substituteLoaded)
			lock (this.substituteLock)
				if (!this.substituteLoaded)
				{
					if (this.Core().GetPageMargins() != null && this.Core().GetPageMargins().GetBinding() != null)
						this.substituteDocument = CadDocument.LoadFromBytes(FontFileType.CFF, this.Core().GetPageMargins().GetBinding());
					this.substituteLoaded = true;
				}
	}

	/// <summary>
	/// Matches case-insensitively on substrings, so "Bold Italic" gives Italic|Bold. A null name,
	/// or one with neither word, gives Regular.
	/// </summary>
	private static FontStyle2 ParseStyle(string styleName)
	{
		FontStyle2 style = (FontStyle2)0;
		if (styleName != null)
		{
			string lowered = styleName.ToLower();
			if (lowered.IndexOf("italic") != -1)
			{
				style |= FontStyle2.Italic;
			}
			if (lowered.IndexOf("bold") != -1)
			{
				style |= FontStyle2.Bold;
			}
		}
		if (style == (FontStyle2)0)
		{
			style = FontStyle2.Regular;
		}
		return style;
	}

	/// <summary>
	/// Falls back to 0 when the key is neither type or when a string key has no link table.
	/// </summary>
	internal int GetShapeIndex(EquatableKey key)
	{
		IntegerKey integerKey = key as IntegerKey;
		if (integerKey != null)
			return integerKey.GetValue();
		if (this.Core().GetLinkTable() != null)
		{
			StringToken token = key as StringToken;
			if (token != null)
				return this.Core().GetLinkTable().GetIndex(token.GetValue());
		}
		return 0;
	}

	internal List<string> GetRegisteredNames()
	{
		return this.registeredNames;
	}

	/// <summary>
	/// Picks the scheme's table from the style sheet for ordinary substitutions and from the
	/// document otherwise, and throws when the scheme is missing. A selected level other than
	/// 0xffff routes that single value, while 0xffff routes every alternate for the character class
	/// in order.
	/// </summary>
	private static void ApplySubstitution(DocumentSession session, EntityHandle2 kind, GlyphRun run, string scheme, FormatDetector6.CharClass charClass)
	{
		EntityFactory5 factory = new EntityFactory5(session);
		NamedEntryTable2 table = kind == EntityHandle2.SubstConstraints ? session.Core().GetStyleSheet().GetPen()[scheme] : session.Core().GetDocument().GetPen()[scheme];
		if (table == null)
		{
			throw new DwfFormatException(string.Format("Substitution scheme \"{0}\" is not defined.", scheme));
		}
		try
		{
			RecordWithEntries record = table.GetSelected();
			if (record.GetLevel() != 0xffff)
			{
				factory.Resolve(kind).Route((int)record.GetLevel(), run);
			}
			else
			{
				IValueRouter router = factory.Resolve(kind);
				EntryCollection6 entries = kind == EntityHandle2.SubstConstraints ? session.Core().GetStyleSheet().GetBrush() : session.Core().GetDocument().GetBrush();
				foreach (ushort value in LayoutBuilder.GetAlternates(kind, charClass, record, entries))
				{
					router.Route((int)value, run);
				}
			}
		}
		catch (ChildTypeException)
		{
		}
	}

	/// <summary>
	/// Every tag is recorded in the order seen, duplicates included. Matching uses the lowercased,
	/// trimmed tag, so a tag with a trailing space matches its trimmed case. A repeated tag
	/// replaces the earlier table.
	/// </summary>
	internal void RegisterHandler(string tag, SceneNode2 node, uint checksum, uint offset, uint length)
	{
		this.registeredNames.Add(tag);
		// Tags that match no case are only recorded in the name list.
		string key = tag.ToLower().Trim();
		switch (key)
		{
			case "dbtn":
				{
					// A replacement resource table gets the change handler again, so later name
					// edits still update the cached fields.
					this.context.SetMediaTrack(new ResourceTable2(node, checksum, offset, length));
					this.context.GetMediaTrack().AddChangedHandler(this.OnResourceChanged);
					break;
				}
			case "myln":
				{
					this.context.SetFontFace(new RasterHeaderRecord(node, checksum, offset, length));
					break;
				}
			case "dhma":
				{
					this.context.SetImageSource(new DrawingHeader(node, checksum, offset, length));
					break;
				}
			case "sbvw":
				{
					this.context.SetAudioClip(new GlyphRasterizer(node, checksum, offset, length));
					break;
				}
			case "stsc":
				{
					this.context.SetParagraphStyle(new ArrayDataRecord(node, checksum, offset, length));
					break;
				}
			case "ltan":
				{
					this.context.SetColorPalette(new RecordTable2(node, checksum, offset, length));
					break;
				}
			case "gdef":
				{
					this.context.SetShapeList(new GlyphBounds(node, checksum, offset, length));
					break;
				}
			case "usfnam":
				{
					this.context.SetTextFrame(new CadAuxiliaryTable(node, checksum, offset, length));
					break;
				}
			case "trak":
				{
					this.context.SetLinkTable(new StringTableBlock2(node, checksum, offset, length));
					break;
				}
			case "loca":
				{
					this.context.SetTimelineEvent(new MaterialLoader(node, checksum, offset, length));
					break;
				}
			case "php":
				{
					this.context.SetPageMargins(new BindingElement(node, checksum, offset, length));
					break;
				}
			case "prep":
				{
					this.context.SetFormControl(new ShortDataRecord(node, checksum, offset, length));
					break;
				}
			case "csu":
				{
					this.context.SetReportSection(new CompressedDataObject(node, checksum, offset, length));
					break;
				}
			case "kern":
				{
					this.context.SetTableGrid(new CompressedPayload(node, checksum, offset, length));
					break;
				}
			case "glyf":
				{
					this.context.SetStyleBook(new StateBlock(node, checksum, offset, length));
					break;
				}
			case "mdvu":
				{
					this.context.SetLayoutNode(new ObjectGeometry(node, checksum, offset, length));
					break;
				}
			case "cart":
				{
					this.context.SetDocument(new ItemSource(node, checksum, offset, length));
					break;
				}
			case "gsub":
				{
					this.context.SetStyleSheet(new ObjectSetHolder(node, checksum, offset, length));
					break;
				}
		}
	}
}
