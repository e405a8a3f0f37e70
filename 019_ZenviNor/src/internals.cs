/// <summary>
/// Declares contracts only, with no behaviour of its own: interfaces for name lists, binary entries
/// that read and write against a shared position, IFC products, property handlers, IGES drawable
/// grids, graphic styles and document nodes. It also defines two enums, one of print command
/// identifiers and one of CSS pseudo-class selector kinds. Callers code against these interfaces,
/// and implementations elsewhere supply the logic. Each enum takes its numbers from declaration
/// order, so member order is part of its meaning.
/// </summary>
internal interface IStringProvider
	{
		string[] GetNames();

		string GetTitle();
	}

/// <summary>
/// Joins serialization (ReadInto and WriteFrom) with index, flag, size and origin accessors, so one
/// entry object carries both its data and its layout.
/// </summary>
internal interface IBinaryEntry
	{
		/// <summary>
		/// The position is passed by ref, so an implementation can advance the caller's cursor
		/// directly. That lets a caller read several entries in a row with one shared position
		/// variable instead of adding up lengths itself.
		/// </summary>
		void ReadInto(System.Collections.Generic.IList<byte> buffer, int offset, object target, int index, ref int position);
		/// <summary>
		/// Shares the ref position convention with ReadInto, so the reader and writer for an entry
		/// can advance the same kind of cursor.
		/// </summary>
		void WriteFrom(object source, int index, ref int position);
		void SetDepth(int depth);
		int GetIndex();
		void SetIndex(int index);
		uint GetFlags();
		void SetFlags(uint flags);
		int GetLength();
		bool IsValid();
		void SetSize(int width, int height);
		ZenviNor.Point GetOrigin();
	}

/// <summary>
/// GetDimensionalEntity returns an IIfcDimensionalEntity, which extends the same three base
/// interfaces as this one plus IGeometricItem. Code that handles a product generically can
/// therefore handle its dimensional part the same way.
/// </summary>
internal interface IIfcProduct : ZenviNor.FileFormats.Ifc.IIfcEntity, IIfcCollectionOwner, ZenviNor.IDrawingEntity
	{
		IIfcDimensionalEntity GetDimensionalEntity();

		IIfcPlacementHolder GetPlacementHolder();
	}

internal interface IPropertyHandler : IKeyed
	{
		bool IsActive();

		/// <summary>
		/// This overload and the next are chosen at compile time by the argument's static type, not
		/// by its runtime type.
		/// </summary>
		void Register(IWritableSource source);

		void Register(ArchiveWriter2 writer);
	}

internal interface IIgesDrawableSource2
	{
		IMetadataReader GetModel();

		/// <summary>
		/// The result is a jagged array, so each row is its own array and may have its own length.
		/// Callers should check every row's Length rather than assume a rectangular grid.
		/// </summary>
		ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[][] GetDrawableGrid();
	}

[StringValue]
internal interface IGraphicStyle : IDataProvider2
	{
		ZenviNor.Color GetColor();
		void SetColor(ZenviNor.Color color);
		bool IsVisible();
		void SetVisible(bool visible);
		bool IsLocked();
		void SetLocked(bool locked);
		bool IsSelected();
		void SetSelected(bool selected);
		double GetOpacity();
		void SetOpacity(double opacity);
		int GetLayer();
		void SetLayer(int layer);
		double GetRotation();
		void SetRotation(double rotation);
		double GetScale();
		void SetScale(double scale);
		IPenSettings[] GetStops();
		void SetStops(IPenSettings[] stops);
		IScaleSettings[] GetSegments();
		void SetSegments(IScaleSettings[] segments);
		GradientKind GetDash();
		void SetDash(GradientKind dash);
		string GetTag();
		void SetTag(string tag);
	}

internal interface IDocumentNode3 : IEdgeSet, IValueWriter2, ILayerMapper, ISlotHolder
	{
		IDocumentNode3 GetRoot();
		IDocumentNode3 GetOwner();
		IDocumentModel GetCollection();
		string GetName();
		void SetName(string name);
		ILogSink GetPlacement();
		IPropertyContainer GetShape();
		IReadyState GetFirstChild();
		IReadyState GetLastChild();
		IReadyState GetNextItem();
		IReadyState GetPrevItem();
		IReadyState GetItemAt();
		IReadyState GetAnyItem();
		string GetDescription();
		void SetDescription(string description);
		void Clear();
		bool IsReady();
		void Refresh();
		void Flush();
		void Validate();
		IDocumentNode3 Duplicate();
		ulong GetSize();
		IDocumentNode3 Wrap();
		IDocumentNode3 Unwrap();
		void Add(IDocumentNode3 child);
		IDocumentNode3 GetParent();
		IDrawingDocument GetSettings();
		IDocumentNode3 Create(string name, string kind, string path, bool replace);
		IRenderer2 GetRenderer();
		void Remove(string name);
		bool Contains(string name);
		string Combine(string first, string second);
		void Close();
	}

#pragma warning disable

/// <summary>
/// There are no explicit values, so members are numbered from 0 in declaration order: PaletteDepth
/// is 0, GrayLevel is 6, RGBColor is 7, and the last member, CharBoldValue, is 95. Inserting or
/// reordering a member shifts the number of every member after it.
/// </summary>
internal enum PrintCommand
{
	PaletteDepth,
	ColorSpace,
	NullBrush,
	NullPen,
	PaletteData,
	PatternSelectID,
	GrayLevel,
	RGBColor,
	PatternOrigin,
	NewDestinationSize,
	PrimaryArray,
	PrimaryDepth,
	AllObjectTypes,
	TextObjects,
	VectorObjects,
	RasterObjects,
	DeviceMatrix,
	DitherMatrixDataType,
	DitherOrigin,
	MediaDestination,
	MediaSize,
	MediaSource,
	MediaType,
	Orientation,
	PageAngle,
	PageOrigin,
	PageScale,
	ROP3,
	TxMode,
	CustomMediaSize,
	CustomMediaSizeUnits,
	PageCopies,
	DitherMatrixSize,
	DitherMatrixDepth,
	SimplexPageMode,
	DuplexPageMode,
	DuplexPageSide,
	ArcDirection,
	BoundingBox,
	DashOffset,
	EllipseDimension,
	EndPoint,
	FillMode,
	LineCapStyle,
	LineJoinStyle,
	MiterLength,
	LineDashStyle,
	PenWidth,
	Point,
	NumberOfPoints,
	SolidLine,
	StartPoint,
	PointType,
	ControlPoint1,
	ControlPoint2,
	ClipRegion,
	ClipMode,
	ColorDepth,
	BlockHeight,
	ColorMapping,
	CompressMode,
	DestinationBox,
	DestinationSize,
	PatternPersistence,
	PatternDefineID,
	SourceHeight,
	SourceWidth,
	StartLine,
	PadBytesMultiple,
	BlockByteLength,
	NumberOfScanLines,
	ColorTreatment,
	CommentData,
	DataOrg,
	Measure,
	SourceType,
	UnitsPerMeasure,
	StreamName,
	StreamDataLength,
	ErrorReport,
	CharAngle,
	CharCode,
	CharDataSize,
	CharScale,
	CharShear,
	CharSize,
	FontHeaderLength,
	FontName,
	FontFormat,
	SymbolSet,
	TextData,
	CharSubModeArray,
	WritingMode,
	XSpacingData,
	YSpacingData,
	CharBoldValue
}

#pragma warning restore

#pragma warning disable

/// <summary>
/// A pseudo class used to create a placeholder for pseudo class selectors
/// </summary>
internal enum PseudoClassKind
{
	/// <summary>
	/// Not Pseudo
	/// </summary>
	Undefined,
	/// <summary>
	/// :first-line pseudo class
	/// </summary>
	FirstLine,
	/// <summary>
	/// :first-letter pseudo class
	/// </summary>
	FirstLetter,
	/// <summary>
	/// :after pseudo class
	/// </summary>
	After,
	/// <summary>
	/// :before pseudo class
	/// </summary>
	Before,
	/// <summary>
	/// :marker pseudo class
	/// </summary>
	Marker,
	/// <summary>
	/// :first pseudo class
	/// </summary>
	First,
	/// <summary>
	/// :left pseudo class
	/// </summary>
	Left,
	/// <summary>
	/// :right pseudo class
	/// </summary>
	Right,
	/// <summary>
	/// :link pseudo class
	/// </summary>
	Link,
	/// <summary>
	/// :visited pseudo class
	/// </summary>
	Visited,
	/// <summary>
	/// :focus pseudo class
	/// </summary>
	Focus,
	/// <summary>
	/// :active pseudo class
	/// </summary>
	Active,
	/// <summary>
	/// :hover pseudo class
	/// </summary>
	Hover,
	/// <summary>
	/// :target pseudo class
	/// </summary>
	Target,
	/// <summary>
	/// :default pseudo class
	/// </summary>
	Default,
	/// <summary>
	/// :selection pseudo class
	/// </summary>
	Selection
}

#pragma warning restore
