/*
 * Gathers small helpers for CAD, STEP, DWF, DGN and image data. STEP faces, surfaces and trimmed
 * curves are turned into converted entities, and each one is measured by its concrete type, then
 * the results are summed. SceneTreeBuilder keeps a stack of accumulated transforms and a small
 * path-state machine while a visitor walks history nodes, and forwards drawing calls to a painter.
 * Other classes write CAD block-reference attributes, round-trip triangle record groups through a
 * header block, slice DWF contour points into paths, and tessellate DGN arcs and ellipses into
 * point lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Measures STEP items by converting them into entities and adding up the area or length of each
/// entity.
/// </summary>
sealed class StepAreaCalculator : IStepMeasurer, IMeasurer<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem>
{
	ShapeAreaCalculator areaCalculator;

	CurveLengthCalculator lengthCalculator;

	/// <summary>
	/// Tests the entity against four types in a fixed order and uses the first match. Any other
	/// type adds 0, so unsupported entities lower the total without raising an error.
	/// </summary>
	private double ComputeArea(ConvertedEntity entity)
	{
		double area = 0d;
		WeightHolder ellipse = entity as WeightHolder;
		if (ellipse != null)
		{
			area = areaCalculator.EllipseArea(ellipse);
		}
		else
		{
			Arc2 arc = entity as Arc2;
			if (arc != null)
			{
				area = areaCalculator.ArcSegmentArea(arc);
			}
			else
			{
				Vector3D sector = entity as Vector3D;
				if (sector != null)
				{
					area = areaCalculator.SectorSegmentArea(sector);
				}
				else
				{
					GeometryData2 polyline = entity as GeometryData2;
					if (polyline != null)
					{
						area = areaCalculator.PolylineBulgeArea(polyline);
					}
				}
			}
		}
		return area;
	}

	/// <summary>
	/// Uses the same type order as ComputeArea but asks the length calculator. Entities of any
	/// other type count as length 0.
	/// </summary>
	private double ComputeLength(ConvertedEntity entity)
	{
		double length = 0d;
		WeightHolder ellipse = entity as WeightHolder;
		if (ellipse != null)
		{
			length = lengthCalculator.GetCircumference(ellipse);
		}
		else
		{
			Arc2 arc = entity as Arc2;
			if (arc != null)
			{
				length = lengthCalculator.GetArcLength(arc);
			}
			else
			{
				Vector3D sweep = entity as Vector3D;
				if (sweep != null)
				{
					length = lengthCalculator.GetSweepLength(sweep);
				}
				else
				{
					GeometryData2 polyline = entity as GeometryData2;
					if (polyline != null)
					{
						length = lengthCalculator.GetPolylineLength(polyline);
					}
				}
			}
		}
		return length;
	}

	/// <summary>
	/// Hands this calculator to the item, which supplies the length result.
	/// </summary>
	public double MeasureLength(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item)
	{
		return item.ComputeLengthMeasure(this);
	}

	/// <summary>
	/// Same as MeasureLength but for area; the item receives this calculator.
	/// </summary>
	public double MeasureArea(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item)
	{
		return item.ComputeAreaMeasure(this);
	}

	/// <summary>
	/// Each Measure overload starts the conversion from a new Matrix4 and sums the per-entity
	/// results. An item that yields no entities measures 0.
	/// </summary>
	public double Measure(ZenviNor.FileFormats.Stp.Items.StepAdvancedFace face)
	{
		Matrix4 matrix = new Matrix4();
		double total = 0d;
		foreach (ConvertedEntity entity in EntityHandlers.EnumerateAdvancedFaces(face, matrix))
		{
			total += ComputeArea(entity);
		}
		return total;
	}

	public double Measure(ZenviNor.FileFormats.Stp.Items.StepFaceSurface surface)
	{
		Matrix4 matrix = new Matrix4();
		double total = 0d;
		foreach (ConvertedEntity entity in FaceSurfaceConverter.EnumeratePolygonPoints(surface, matrix))
		{
			total += ComputeArea(entity);
		}
		return total;
	}

	public double Measure(ZenviNor.FileFormats.Stp.Items.StepTriangulatedFace face)
	{
		Matrix4 matrix = new Matrix4();
		double total = 0d;
		foreach (ConvertedEntity entity in StepTriangulationConverter.EnumerateMeshes(face, matrix))
		{
			total += ComputeArea(entity);
		}
		return total;
	}

	public double Measure(ZenviNor.FileFormats.Stp.Items.StepTriangulatedSurfaceSet surfaceSet)
	{
		Matrix4 matrix = new Matrix4();
		double total = 0d;
		foreach (ConvertedEntity entity in StepTriangulationConverter.EnumerateMeshes(surfaceSet, matrix))
		{
			total += ComputeArea(entity);
		}
		return total;
	}

	public double Measure(ZenviNor.FileFormats.Stp.Items.StepComplexTriangulatedFace face)
	{
		Matrix4 matrix = new Matrix4();
		double total = 0d;
		foreach (ConvertedEntity entity in StepTriangulationConverter.EnumerateMeshes(face, matrix))
		{
			total += ComputeArea(entity);
		}
		return total;
	}

	public double Measure(ZenviNor.FileFormats.Stp.Items.StepComplexTriangulatedSurfaceSet surfaceSet)
	{
		Matrix4 matrix = new Matrix4();
		double total = 0d;
		foreach (ConvertedEntity entity in StepTriangulationConverter.EnumerateMeshes(surfaceSet, matrix))
		{
			total += ComputeArea(entity);
		}
		return total;
	}

	/// <summary>
	/// The only overload that sums lengths instead of areas, because the trimmed-curve handler
	/// yields curve entities.
	/// </summary>
	public double Measure(ZenviNor.FileFormats.Stp.Items.StepTrimmedCurve curve)
	{
		Matrix4 matrix = new Matrix4();
		double total = 0d;
		foreach (ConvertedEntity entity in TrimmedCurveHandler.GetTrimmedCurves(curve, matrix))
		{
			total += ComputeLength(entity);
		}
		return total;
	}
}

sealed class FixedHeightProvider : ItemKindBase
{
	/// <summary>
	/// Returns a constant height of 21 for this item kind.
	/// </summary>
	internal override double GetHeight()
	{
		return 21d;
	}
}

sealed class ShapeGeometry : ShapeBase2
{
	ZenviNor.Rectangle bounds;

	ZenviNor.Point[][] pointGroups;

	public ZenviNor.Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(ZenviNor.Rectangle value)
	{
		bounds = value;
	}

	public ZenviNor.Point[][] GetPointGroups()
	{
		return pointGroups;
	}

	public void SetPointGroups(ZenviNor.Point[][] value)
	{
		pointGroups = value;
	}
}

[StringValue]
sealed class ImageDataSink : IPixelWriter
{
	public void CopyPixels(int row, int[] pixels, int offset, int count, byte[] buffer, int bufferOffset, int stride)
	{
	}
}

static class PaletteAlphaApplier
{
	public static ZenviNor.IColorPalette ApplyAlphaChannel(ZenviNor.IColorPalette palette, byte[] alphas)
	{
		int[] entries = palette.Argb32Entries;
		// Only as many entries as there are alpha bytes are changed; entries past the end of the
		// alpha array keep their alpha. Alpha bytes past the last palette entry are ignored.
		for (int index = 0; index < System.Math.Min(alphas.Length, entries.Length); index++)
		{
			// The mask 16777215 (0x00FFFFFF) keeps the red, green and blue bytes and drops the old
			// alpha, and the new alpha is shifted into the top byte. For example, alpha 0x80
			// applied to 0xFF112233 gives 0x80112233.
			entries[index] = ((alphas[index] << 24) | (entries[index] & 16777215));
		}
		// The new palette is built from the same entries array that was read from the source
		// palette and changed in place.
		return new ZenviNor.ColorPalette(entries);
	}
}

sealed class IntBuffers
{
	int[] intBuffer;

	int[][] intMatrix;

	/// <summary>
	/// Sets up a 2-element buffer and a 2x2 jagged matrix. All cells start at zero, and every row
	/// is allocated so that callers can index [i][j] without null checks.
	/// </summary>
	public IntBuffers()
	{
		SetIntBuffer(new int[2]);
		SetIntMatrix(new int[2][]);
		for (int index = 0; index < 2; index++)
		{
			GetIntMatrix()[index] = new int[2];
		}
	}

	public int[] GetIntBuffer()
	{
		return intBuffer;
	}

	public void SetIntBuffer(int[] value)
	{
		intBuffer = value;
	}

	public int[][] GetIntMatrix()
	{
		return intMatrix;
	}

	public void SetIntMatrix(int[][] value)
	{
		intMatrix = value;
	}
}

[StringValue]
sealed class ProxyHeaderFactory : IBlobDecoder
{
	public int GetVersion()
	{
		return 1041;
	}

	/// <summary>
	/// Reads only the first byte of the data and ignores any bytes after it. Empty input throws,
	/// and the error carries the record that was created but not yet filled.
	/// </summary>
	public BinaryRecord Decode(byte[] data)
	{
		ByteRecord2 record = new ByteRecord2();
		if (data.Length < 1)
		{
			throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774308), record);
		}
		record.SetValue(data[0]);
		return record;
	}
}

/// <summary>
/// The transform stack must hold at least one entry before nodes are processed, because BeginNode,
/// EndNode and PeekNode all call Peek, and Stack.Peek throws on an empty stack. ApplyTransform
/// pushes that root entry.
/// </summary>
sealed class SceneTreeBuilder
{
	readonly FloatPropertyWriter sizeWriter;

	readonly StrokeRecorder strokeRecorder;

	readonly CadEntityPainter painter;

	readonly System.Collections.Generic.Stack<Transform2> transforms;

	PathState pathState;

	public void ApplyTransform(FloatPoint scale)
	{
		// The scale mapping supplies both the output width and height written through sizeWriter
		// and the root transform pushed onto the stack.
		ContextHolder5 mapping = ScaleMappingFactory.CreateScaleMapping(scale);
		sizeWriter.WriteWidth(mapping.GetOwner().GetX());
		sizeWriter.WriteHeight(mapping.GetOwner().GetY());
		transforms.Push(mapping.GetHandler());
	}

	/// <summary>
	/// A node with a current transform pushes its combination with the enclosing transform. Nodes
	/// without one leave the stack unchanged, so pops must be guarded by the same null check.
	/// </summary>
	public void BeginNode(IHistoryEntry node)
	{
		if (node.GetCurrent() != null)
		{
			Transform2 transform = CombineWithCurrent(node.GetCurrent());
			transforms.Push(transform);
			painter.SetBackground(transform);
		}
	}

	public void SetNodeVisibility(IHistoryEntry node)
	{
		if (node.GetCurrent() != null)
		{
			// The background is restored from the parent transform only when the node has no
			// chained successor. Otherwise the next node is expected to set it.
			bool restore = !ChainNavigator.HasChainedSuccessor(node);
			PopTransform(restore);
		}
	}

	public void ProcessNodeAndChildren(IHistoryEntry node, VisualNode visitor)
	{
		// A group is opened only when the node has a transform or at least one child. EndNode uses
		// the same condition to close it, which keeps BeginGroup and EndGroup balanced.
		if (node.GetCurrent() != null || (node.GetChildren() != null && node.GetChildren().ChildCount() > 0))
		{
			painter.BeginGroup();
			if (node.GetCurrent() != null)
			{
				Transform2 transform = CombineWithCurrent(node.GetCurrent());
				transforms.Push(transform);
				painter.SetBackground(transform);
			}
			if (node.GetChildren() != null && node.GetChildren().ChildCount() > 0)
			{
				node.GetChildren().Visit(visitor);
				painter.Flush();
			}
		}
	}

	public void EndNode(IHistoryEntry node)
	{
		// Must be paired with ProcessNodeAndChildren on the same node. Both the group close and
		// the pop repeat that method's conditions, and after the pop the brush is updated from the
		// new top of the stack.
		if (node.GetCurrent() != null || (node.GetChildren() != null && node.GetChildren().ChildCount() > 0))
		{
			painter.EndGroup();
		}
		if (node.GetCurrent() != null)
		{
			transforms.Pop();
			strokeRecorder.UpdateBrush(transforms.Peek());
		}
	}

	public void AddEmptyNode()
	{
		painter.SetBackground(new Transform2());
	}

	public void RenderChildren(IHistoryEntry node, VisualNode visitor)
	{
		if (node.GetChildren() != null && node.GetChildren().ChildCount() > 0)
		{
			node.GetChildren().Visit(visitor);
			painter.Flush();
		}
	}

	public void FinishGroup(VisitableNode2 node)
	{
		if (node.GetChildren() != null && node.GetChildren().ChildCount() > 0)
		{
			painter.Placeholder();
		}
	}

	public void WriteRecord(TextShape text)
	{
		painter.DrawText(text);
	}

	public void ResetState()
	{
		pathState = PathState.None;
	}

	/// <summary>
	/// A closed path switches the builder to Clipping. The clip is reset only on the first such
	/// transition, so several closed paths in a row share one clip reset until ResetState or
	/// LeaveState returns the state to None.
	/// </summary>
	public void EnterState(PathGeometry3 path)
	{
		if (path.IsClosed() && pathState != PathState.Clipping)
		{
			strokeRecorder.ResetClip();
			pathState = PathState.Clipping;
		}
	}

	public void LeaveState()
	{
		strokeRecorder.BeginPath();
		pathState = PathState.None;
	}

	/// <summary>
	/// Same transition as EnterState, but triggered by a group that is visible from its ancestors
	/// instead of by a closed path.
	/// </summary>
	public void EnterStateFromLine(ShapeGroup group)
	{
		if (group.IsVisibleFromAncestors() && pathState != PathState.Clipping)
		{
			strokeRecorder.ResetClip();
			pathState = PathState.Clipping;
		}
	}

	public void ProcessStyleA(ShapeGroup group)
	{
		if (group.GetPaint() != null)
		{
			painter.DrawRegion(group.GetPaint(), group.GetClip());
		}
	}

	public void ProcessStyleB(ShapeGroup group)
	{
		if (group.GetMask() != null)
		{
			painter.ApplyClip(group.GetMask());
		}
	}

	/// <summary>
	/// The painter receives the state that was current before the draw, so the first primitive
	/// after None or Clipping can be told apart from later ones. After the draw the state becomes
	/// Drawing.
	/// </summary>
	public void WriteList(System.Collections.Generic.List<Offset2D> points)
	{
		painter.DrawPolyline(points, pathState);
		pathState = PathState.Drawing;
	}

	public void WriteRange(CubicCurve curve)
	{
		painter.DrawStroke(curve, pathState);
		pathState = PathState.Drawing;
	}

	public void WriteBlock(Offset2D offset, FloatPoint size, byte[] data)
	{
		painter.DrawBlock(offset, size, data);
	}

	public void FlushRecorder()
	{
		painter.Refresh();
	}

	public Transform2 PeekNode()
	{
		return transforms.Peek();
	}

	/// <summary>
	/// Prepending puts the node's own transform before the accumulated parent transform. The
	/// combination is built on a clone of the stack top, not on the top entry itself.
	/// </summary>
	private Transform2 CombineWithCurrent(Transform2 transform)
	{
		Transform2 combined = transforms.Peek().Clone();
		combined.Multiply(transform, MatrixOrder.Prepend);
		return combined;
	}

	private void PopTransform(bool restore)
	{
		transforms.Pop();
		if (restore)
		{
			painter.SetBackground(transforms.Peek());
		}
	}
}

sealed class AcidBlockReferenceWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		// The cast throws InvalidCastException if the writer is given any other entity type.
		ZenviNor.FileFormats.Cad.CadObjects.CadAcidBlockReferenceEntity blockReference = (ZenviNor.FileFormats.Cad.CadObjects.CadAcidBlockReferenceEntity)entity;
		base.WriteCommonFields(entity, writer);
		// Proxy bytes are written as a code-310 binary attribute only when present and non-empty,
		// so a null or zero-length array writes nothing.
		if (blockReference.ProxyData != null)
		{
			if (blockReference.ProxyData.Length != 0)
			{
				writer.WriteBinary(blockReference.ProxyData, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad310);
			}
		}
		// Group code 100 carries the subclass marker. A resource string is used as the fallback
		// whenever SubClassName is null or empty.
		writer.WriteAttribute(100, string.IsNullOrEmpty(blockReference.SubClassName) ? ResourceStrings2.GetString(-923319352) : blockReference.SubClassName);
		// The stored code/value pairs are written in list order after the subclass marker.
		foreach (ZenviNor.FileFormats.Cad.CadCodeValue codeValue in blockReference.CadCodeValues)
		{
			writer.WriteAttribute(codeValue.Attribute, codeValue.Value);
		}
	}

	protected override string GetEntityTypeName(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		ZenviNor.FileFormats.Cad.CadObjects.CadAcidBlockReferenceEntity blockReference = (ZenviNor.FileFormats.Cad.CadObjects.CadAcidBlockReferenceEntity)entity;
		// A non-empty DXF name defers to the base naming. Otherwise the TypeName value is written
		// as text.
		if (!string.IsNullOrEmpty(blockReference.GetDxfName()))
		{
			return base.GetEntityTypeName(entity, writer);
		}
		return blockReference.TypeName.ToString();
	}

	/// <summary>
	/// Writes nothing here; this entity's proxy bytes are written in WriteCommonFields instead.
	/// </summary>
	protected override void WriteProxyData(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
	}
}

sealed class TableRecordSet
{
	bool isClosed;

	GroupKind kind;

	ushort flags;

	System.Collections.Generic.List<PointTriple> fragments;

	/// <summary>
	/// Starts with an empty fragment list and the Standard kind, so a record set built this way
	/// emits just a header block with size 0.
	/// </summary>
	public TableRecordSet()
	{
		SetFragments(new System.Collections.Generic.List<PointTriple>());
		SetKind(GroupKind.Standard);
	}

	/// <summary>
	/// The header's endianness flag becomes isClosed and its checksum becomes flags. ToEntities
	/// writes both back to the same header fields, so the values round-trip.
	/// </summary>
	public TableRecordSet(BinaryHeaderRecord2 header, System.Collections.Generic.List<TriangleRecord> triangles, ZenviNor.Size size)
		: this()
	{
		SetIsClosed(header.IsLittleEndian());
		SetKind(header.GetKind());
		SetFlags(header.GetChecksum());
		LoadFragments(triangles, size);
	}

	public bool GetIsClosed()
	{
		return isClosed;
	}

	public void SetIsClosed(bool value)
	{
		isClosed = value;
	}

	public GroupKind GetKind()
	{
		return kind;
	}

	public void SetKind(GroupKind value)
	{
		kind = value;
	}

	public ushort GetFlags()
	{
		return flags;
	}

	public void SetFlags(ushort value)
	{
		flags = value;
	}

	public System.Collections.Generic.List<PointTriple> GetFragments()
	{
		return fragments;
	}

	private void SetFragments(System.Collections.Generic.List<PointTriple> value)
	{
		fragments = value;
	}

	/// <summary>
	/// Emits the header first and then one point set per fragment, in list order. The header size
	/// equals the fragment count, so a set with three fragments yields four blocks.
	/// </summary>
	public System.Collections.Generic.IEnumerable<SerializableBlock> ToEntities(ZenviNor.Size size)
	{
		System.Collections.Generic.List<SerializableBlock> blocks = new System.Collections.Generic.List<SerializableBlock>();
		BinaryHeaderRecord2 header = new BinaryHeaderRecord2();
		header.SetLittleEndian(GetIsClosed());
		header.SetSize(GetFragments().Count);
		header.SetKind(GetKind());
		header.SetChecksum(GetFlags());
		blocks.Add(header);
		foreach (PointTriple fragment in GetFragments())
		{
			blocks.Add(fragment.ToPointSet(GetIsClosed(), size));
		}
		return blocks;
	}

	/// <summary>
	/// Replaces the fragment list with a new list instead of appending, so each constructor call
	/// starts from only the given triangles.
	/// </summary>
	private void LoadFragments(System.Collections.Generic.IEnumerable<TriangleRecord> triangles, ZenviNor.Size size)
	{
		System.Collections.Generic.List<PointTriple> loaded = new System.Collections.Generic.List<PointTriple>();
		foreach (TriangleRecord triangle in triangles)
		{
			loaded.Add(new PointTriple(triangle, size));
		}
		SetFragments(loaded);
	}
}

abstract class ResourceHostBase : IWhipDataWriter, IResettable
{
	protected FileExportJob host;

	internal CharacterWriter geometryWriter;

	internal StreamFileLoader styleWriter;

	internal PostScriptDscParser textWriter;

	internal ChunkedByteWriter imageWriter;

	internal System.IO.Stream dataStream;

	AdditionalTypeRegistrar resourceCache;

	ElementReader resourceLoader;

	public ResourceHostBase(FileExportJob job)
	{
		// host must be assigned before Initialize, because every writer and helper is constructed
		// with it.
		host = job;
		Initialize();
	}

	private void Initialize()
	{
		geometryWriter = new CharacterWriter(host);
		styleWriter = new StreamFileLoader(host);
		textWriter = new PostScriptDscParser(host);
		imageWriter = new ChunkedByteWriter(host);
		SetResourceCache(new AdditionalTypeRegistrar(host));
		SetResourceLoader(new ElementReader(host));
	}

	internal AdditionalTypeRegistrar GetResourceCache()
	{
		return resourceCache;
	}

	private void SetResourceCache(AdditionalTypeRegistrar value)
	{
		resourceCache = value;
	}

	internal ElementReader GetResourceLoader()
	{
		return resourceLoader;
	}

	private void SetResourceLoader(ElementReader value)
	{
		resourceLoader = value;
	}

	/// <summary>
	/// Replaces only the host field. The writers created in Initialize keep the job they were
	/// constructed with.
	/// </summary>
	public void Apply(FileExportJob job)
	{
		host = job;
	}

	public System.IO.Stream GetDataStream()
	{
		return dataStream;
	}

	public void WriteTo(System.IO.Stream stream)
	{
		dataStream = stream;
	}

	public abstract void Reset2();
}

sealed class ManifestResourceLoader
{
	public static System.IO.Stream LoadResourceStream(System.Reflection.Assembly assembly, string resourceName)
	{
		return assembly.GetManifestResourceStream(resourceName);
	}

	public static System.IO.Stream LoadResourceStreamInNamespace(System.Reflection.Assembly assembly, string resourceNamespace, string resourceName)
	{
		// Builds the full resource name by joining the namespace and the name with a
		// resource-string separator.
		return LoadResourceStream(assembly, resourceNamespace + ResourceStrings2.GetString(-923333581) + resourceName);
	}

	public static System.IO.Stream FindResourceStream(System.Reflection.Assembly assembly, string namePart)
	{
		// Returns the first resource whose name contains namePart, using the order from
		// GetResourceNames. The string IndexOf overload is case-sensitive and culture-aware, and
		// the method returns null when nothing matches.
		foreach (string resourceName in ResourceLocator.GetResourceNames(assembly))
		{
			if (resourceName.IndexOf(namePart) != -1)
			{
				return assembly.GetManifestResourceStream(resourceName);
			}
		}
		return null;
	}
}

sealed class PlatformFeatureCheck
{
	public static bool IsFeatureEnabled()
	{
		// Reports whatever the shared ImageCache instance returns from ReportEntries.
		return ImageCache.GetInstance().ReportEntries();
	}
}

sealed class ContourSetConverter : WhipPathBuilderBase
{
	public override NodeBase5 VisitDrawable(ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable drawable, DwfPageRenderer renderer)
	{
		ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipContourSet contourSet = drawable as ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipContourSet;
		if (contourSet == null)
		{
			return null;
		}
		int start;
		ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[] points = contourSet.Points;
		// The styled group is created before the counts are checked, and it is discarded if any
		// count runs past the point array.
		ShapeGroup group = CreateStyledLayer(drawable, renderer, true);
		start = 0;
		// Point counts split the flat point array into consecutive closed paths. For example,
		// counts 3 and 4 over 7 points give paths over indices 0 to 2 and 3 to 6. If the counts
		// added up to more than 7, the whole contour set would return null.
		foreach (int count in contourSet.GetPointCounts())
		{
			if (start + count > points.Length)
			{
				return null;
			}
			group.AddChild(CreatePath(points, start, start + count - 1, true, null));
			start += count;
		}
		return group;
	}
}

sealed class ArcElementConverter : DgnElementConverter
{
	public override System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnElementType> SupportedTypes()
	{
		return new System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnElementType>
		{
			ZenviNor.FileFormats.Dgn.DgnElementType.Arc,
			ZenviNor.FileFormats.Dgn.DgnElementType.Ellipse
		};
	}

	public override ShapeGroup CreateElementGraphic(ZenviNor.FileFormats.Dgn.DgnElements.DgnDrawableEntityBase entity, DgnBoundsProvider boundsProvider, bool boundsOnly)
	{
		ZenviNor.FileFormats.Dgn.DgnElements.DgnArcBasedElement arcElement = (ZenviNor.FileFormats.Dgn.DgnElements.DgnArcBasedElement)entity;
		System.Collections.Generic.List<Vector3D2> points = ComputeArcPoints(arcElement, boundsProvider);
		// Fewer than two points cannot form a path, so the element is dropped.
		if (points == null || points.Count < 2)
		{
			return null;
		}
		// In bounds-only mode the points only widen the provider's bounds, and no graphic is
		// returned.
		if (boundsOnly)
		{
			boundsProvider.ExpandBounds(points);
			return null;
		}
		ShapeGroup group = ShapeGroup.FromShapes(points.ToArray(), false);
		ApplyStyle(group, boundsProvider, arcElement);
		// Only ellipses get their Rotation applied a second time, as a transform about the
		// origin's X and Y. Plain arcs have Rotation applied only through the start angle passed
		// to the tessellator.
		if (arcElement is ZenviNor.FileFormats.Dgn.DgnElements.DgnEllipseElement)
		{
			group.SetCurrent(new Transform2());
			group.GetCurrent().RotateAt((double)(float)arcElement.Rotation, new Vector3D2(arcElement.Origin.X, arcElement.Origin.Y), MatrixOrder.Prepend);
		}
		return group;
	}

	private System.Collections.Generic.List<Vector3D2> ComputeArcPoints(ZenviNor.FileFormats.Dgn.DgnElements.DgnArcBasedElement arcElement, DgnBoundsProvider boundsProvider)
	{
		// The element's quaternion rotation turns the unit X and Z axes into the in-plane
		// reference direction and the plane normal that are passed to the tessellator.
		ZenviNor.FileFormats.Dgn.DgnPoint xAxis = DgnPointTransforms.Transform(new ZenviNor.FileFormats.Dgn.DgnPoint(1d, 0d, 0d), arcElement.QuaternionRotations.ToMatrix());
		ZenviNor.FileFormats.Dgn.DgnPoint normal = DgnPointTransforms.Transform(new ZenviNor.FileFormats.Dgn.DgnPoint(0d, 0d, 1d), arcElement.QuaternionRotations.ToMatrix());
		ZenviNor.FileFormats.Dgn.DgnPoint center = new ZenviNor.FileFormats.Dgn.DgnPoint(arcElement.Origin.X, arcElement.Origin.Y, arcElement.Origin.Z);
		// The start angle handed to the tessellator is the quaternion's rotation angle plus
		// StartAngle plus Rotation. The sweep is taken as given, and the tessellation runs at high
		// quality.
		ZenviNor.Primitives.Point3D[] arcPoints = ArcTessellator.TessellateArc((float)arcElement.PrimaryAxis, (float)arcElement.SecondaryAxis, new ZenviNor.Primitives.Point3D(center.X, center.Y, center.Z, 1d), new ZenviNor.Primitives.Point3D(xAxis.X, xAxis.Y, xAxis.Z, 1d), new ZenviNor.Primitives.Point3D(normal.X, normal.Y, normal.Z, 1d), (float)arcElement.SweepAngle, arcElement.QuaternionRotations.GetRotationAngle() + (float)(arcElement.StartAngle + arcElement.Rotation), 0f, ZenviNor.ImageOptions.RasterizationQualityValue.High);
		System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>();
		Matrix4 transform = ComputeTransform(boundsProvider);
		foreach (ZenviNor.Primitives.Point3D point in arcPoints)
		{
			// Each tessellated point is moved by the provider-derived matrix before it is copied
			// into a Vector3D2.
			point.ApplyMatrix(transform);
			result.Add(new Vector3D2(point.X, point.Y, point.Z));
		}
		return result;
	}
}
