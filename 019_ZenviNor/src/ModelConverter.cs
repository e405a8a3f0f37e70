/*
 * Flattens a tree of scene entities into records that refer to brushes, fonts, pens, transforms,
 * matrices and values by index into tables this converter owns, and rebuilds entities from such
 * records. ConvertEntity and ConvertNode pick a converter by runtime type, and container types
 * recurse through their children, so one call handles a whole subtree. Records hold indices into
 * this instance's tables, so restoring needs the same instance, before it is disposed. On restore,
 * transforms, mask options, an inherited pen and brush, and a shared point list are passed down
 * the tree. The handle methods expose the same tables for single values.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Converts scene objects to their index-based intermediate form and back.
/// </summary>
internal sealed class ModelConverter : IDisposable
{
	/// <summary>
	/// Set by the first DisposeResources call so that later calls do nothing.
	/// </summary>
	private bool disposed;
	/// <summary>
	/// Brush table shared by text, group and pen conversion; a record keeps the index from
	/// Register, and restoring reads the brush back with the indexer.
	/// </summary>
	private ObjectRegistry brushRegistry;
	/// <summary>
	/// Holds float arrays, namely pen dash patterns, compound arrays and the arrays behind vector
	/// handles, each addressed by an int slot.
	/// </summary>
	private FloatArrayCache floatArrayCache;
	/// <summary>
	/// Holds the objects returned by each entity's GetValue, so records carry only an int.
	/// </summary>
	private IndexedObjectTable valueTable;
	/// <summary>
	/// Transform2 values of text shapes and ordered items, stored by index in their records.
	/// </summary>
	private ConcurrentIndexMap<Transform2> transformIndex;
	/// <summary>
	/// Matrices behind matrix handles, including the target matrix of the mask options.
	/// </summary>
	private ConcurrentIndexMap<Matrix4> matrixIndex;
	/// <summary>
	/// Backs the float handles only.
	/// </summary>
	private ConcurrentIndexMap<float> floatIndex;
	private ConcurrentIndexMap<byte[]> byteArrayIndex;
	/// <summary>
	/// Backs the entity handles.
	/// </summary>
	private ConcurrentIndexMap<NodeBase5> entityIndex;
	/// <summary>
	/// Pens are stored here in PixelSettings form, with their brush and float arrays already
	/// replaced by indices.
	/// </summary>
	private ObjectIndexTable pixelSettingsTable;
	/// <summary>
	/// Fonts of text shapes and of layer handles, added through Intern.
	/// </summary>
	private InternTable fontTable;
	/// <summary>
	/// Affine transforms keyed by double arrays; RestoreRaster builds its keys from 16 matrix
	/// elements plus the quality.
	/// </summary>
	private LengthKeyedCache<double, Transform2> transformCache;

	/// <summary>
	/// Every table starts empty, so all indices written by conversion refer to this instance only.
	/// </summary>
	internal ModelConverter()
	{
		this.brushRegistry = new ObjectRegistry();
		this.floatArrayCache = new FloatArrayCache();
		this.valueTable = new IndexedObjectTable();
		this.transformIndex = new ConcurrentIndexMap<Transform2>();
		this.matrixIndex = new ConcurrentIndexMap<Matrix4>();
		this.floatIndex = new ConcurrentIndexMap<float>();
		this.pixelSettingsTable = new ObjectIndexTable();
		this.fontTable = new InternTable();
		this.byteArrayIndex = new ConcurrentIndexMap<byte[]>();
		this.entityIndex = new ConcurrentIndexMap<NodeBase5>();
		this.transformCache = new LengthKeyedCache<double, Transform2>();
	}

	#region Dispose

	/// <summary>
	/// Releases the tables and skips finalization, because no unmanaged cleanup remains once they
	/// are released.
	/// </summary>
	public void Dispose()
	{
		this.DisposeResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// When disposing is false, only the disposed flag is set; the tables are managed objects and
	/// are released only on an explicit Dispose.
	/// </summary>
	protected void DisposeResources(bool disposing)
	{
		// A second call returns here, so the tables are never disposed twice.
		if (this.disposed)
			return;
		if (disposing)
		{
			this.valueTable.Dispose();
			this.valueTable = null;
			this.brushRegistry.Dispose();
			this.brushRegistry = null;
			this.transformIndex.Dispose();
			this.transformIndex = null;
			this.matrixIndex.Dispose();
			this.matrixIndex = null;
			this.floatIndex.Dispose();
			this.floatIndex = null;
			this.pixelSettingsTable.Dispose();
			this.pixelSettingsTable = null;
			this.floatArrayCache.Dispose();
			this.floatArrayCache = null;
			this.byteArrayIndex.Dispose();
			this.byteArrayIndex = null;
			this.entityIndex.Dispose();
			this.entityIndex = null;
			// The transform cache is only cleared, not disposed or set to null.
			if (this.transformCache != null)
			{
				this.transformCache.Clear();
			}
		}
		this.disposed = true;
	}

	#endregion

	#region Dispatch

	/// <summary>
	/// Converts a scene entity to its intermediate form.
	/// </summary>
	/// <param name="entity"></param>
	/// <returns></returns>
	internal LabeledItem ConvertEntity(NodeBase5 entity)
	{
		// Subclasses must be tested before their bases. PathContext is passed where a ShapeGroup
		// is expected, and RasterizedImage where a TextShape is, so moving the ShapeGroup or
		// TextShape test up would send blocks and rasters to the plainer converter. Types not
		// listed here give null.
		if (entity is PathContext)
		{
			return this.ConvertBlock((PathContext)entity);
		}
		else if (entity is RasterizedImage)
		{
			return this.ConvertRaster((RasterizedImage)entity);
		}
		else if (entity is ShapeGroup)
		{
			return this.ConvertGroup((ShapeGroup)entity, null);
		}
		else if (entity is VisitableNode2)
		{
			return this.ConvertVisitable((VisitableNode2)entity);
		}
		else if (entity is PathGeometry3)
		{
			return this.ConvertPath((PathGeometry3)entity);
		}
		else if (entity is PointSequence3)
		{
			return this.ConvertPoints((PointSequence3)entity);
		}
		else if (entity is TextShape)
		{
			return this.ConvertText((TextShape)entity, null);
		}
		return null;
	}

	/// <summary>
	/// Restores a scene entity from its intermediate form.
	/// </summary>
	/// <param name="item"></param>
	/// <param name="worldTransform"></param>
	/// <param name="localTransform"></param>
	/// <param name="options"></param>
	/// <param name="vertexTransform"></param>
	/// <param name="pen"></param>
	/// <param name="brush"></param>
	/// <param name="points"></param>
	/// <returns></returns>
	internal NodeBase5 ConvertNode(LabeledItem item, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, Matrix4 vertexTransform, PenSettings pen, Brush3 brush, List<Vector3D2> points)
	{
		// The same ordering rule applies here: BlockReference is a PageSetupState and
		// RasterStyleOptions is a DecoderState5, so their tests must stay ahead of their bases.
		// The transforms, options, pen, brush and point list are only forwarded to whichever
		// restorer matches.
		if (item is BlockReference)
		{
			return this.RestoreBlock((BlockReference)item, worldTransform, localTransform, options, pen, brush, points);
		}
		else if (item is RasterStyleOptions)
		{
			return this.RestoreRaster((RasterStyleOptions)item, worldTransform, localTransform, options, points);
		}
		else if (item is PageSetupState)
		{
			return this.RestoreGroup((PageSetupState)item, worldTransform, localTransform, options, vertexTransform, null, pen, brush, points);
		}
		else if (item is SortableItem)
		{
			return this.RestoreVisitable((SortableItem)item, worldTransform, localTransform, options, vertexTransform, pen, brush, points);
		}
		else if (item is BoolFlagState)
		{
			return this.RestorePath((BoolFlagState)item, worldTransform, localTransform, options, vertexTransform, points);
		}
		else if (item is ElementCollection3)
		{
			return this.RestorePoints((ElementCollection3)item, worldTransform, localTransform, options, vertexTransform, points);
		}
		else if (item is DecoderState5)
		{
			return this.RestoreText((DecoderState5)item, worldTransform, localTransform, options, points);
		}
		return null;
	}

	#endregion

	#region Handles

	/// <summary>
	/// Splits the dictionary into two parallel arrays, with Indices[i] holding a key and Blocks[i]
	/// its loops, in enumeration order. For example, {5: [[a, b], [c]]} becomes Indices [5] and
	/// Blocks[0] = [[a, b], [c]]. ConvertBlockData reverses this.
	/// </summary>
	internal GridData ConvertLoopMap(Dictionary<int, List<List<Vector3D2>>> loopMap)
	{
		if (loopMap == null)
		{
			return null;
		}
		int index;
		GridData grid = new GridData();
		grid.Indices = new int[loopMap.Count];
		grid.Blocks = new Element2[loopMap.Count][][];
		int counter1 = 0;
		foreach (KeyValuePair<int, List<List<Vector3D2>>> pair in loopMap)
		{
			grid.Indices[counter1] = pair.Key;
			grid.Blocks[counter1] = new Element2[pair.Value.Count][];

			for (index = 0; index < pair.Value.Count; index++)
			{
				grid.Blocks[counter1][index] = new Element2[pair.Value[index].Count];

				for (int counter3 = 0; counter3 < pair.Value[index].Count; counter3++)
				{
					grid.Blocks[counter1][index][counter3] = ToElement(pair.Value[index][counter3]);
				}
			}

			counter1++;
		}
		return grid;
	}

	/// <summary>
	/// No null check is needed because float is a value type. The handle carries only the index, so
	/// GetFloatValue must be called on this same converter.
	/// </summary>
	internal IndentState CreateFloatHandle(float value)
	{
		IndentState target = new IndentState();
		target.SetIndentLevel(this.floatIndex.GetOrAddIndex(value));
		return target;
	}

	/// <summary>
	/// Stores a computed transform under the given key.
	/// </summary>
	/// <param name="key"></param>
	/// <param name="transform"></param>
	internal void CacheMatrix(double[] key, Transform2 transform)
	{
		// Null keys or transforms are dropped silently, so callers cannot tell whether anything
		// was stored.
		if (transform == null)
		{
			return;
		}
		if (key == null)
		{
			return;
		}
		if (this.transformCache != null)
		{
			this.transformCache.Add(key, transform);
		}
	}

	/// <summary>
	/// Looks up a transform stored under the given key.
	/// </summary>
	/// <returns></returns>
	internal Transform2 FindCachedMatrix(double[] key)
	{
		// Returns null both for a null key and for a key that is not stored, so a null result
		// means "compute it".
		if (key == null)
			return null;
		if (this.transformCache != null)
			return this.transformCache.Find(key);
		return null;
	}

	internal float GetFloatValue(IndentState handle)
	{
		if (handle == null)
		{
			// NaN marks a missing handle because a float cannot be null, and any NaN stored in the
			// table comes back looking the same.
			return float.NaN;
		}
		return this.floatIndex[handle.GetIndentLevel()];
	}

	/// <summary>
	/// A null entity gives a null handle rather than a slot, and GetEntityValue maps a null handle
	/// back to null.
	/// </summary>
	internal IndentState CreateEntityHandle(NodeBase5 entity)
	{
		if (entity == null)
		{
			return null;
		}
		IndentState target = new IndentState();
		target.SetIndentLevel(this.entityIndex.GetOrAddIndex(entity));
		return target;
	}

	internal NodeBase5 GetEntityValue(IndentState handle)
	{
		if (handle == null)
		{
			return null;
		}
		return this.entityIndex[handle.GetIndentLevel()];
	}

	/// <summary>
	/// A null matrix gives a null handle, which is how WriteOptions records options that have no
	/// target matrix.
	/// </summary>
	internal IndentState CreateMatrixHandle(Matrix4 matrix)
	{
		if (matrix == null)
		{
			return null;
		}
		IndentState target = new IndentState();
		target.SetIndentLevel(this.matrixIndex.GetOrAddIndex(matrix));
		return target;
	}

	internal Matrix4 GetMatrixValue(IndentState handle)
	{
		if (handle == null)
		{
			return null;
		}
		return this.matrixIndex[handle.GetIndentLevel()];
	}

	/// <summary>
	/// Fonts are added through the font table's Intern, the same call ConvertText uses, so layer
	/// handles and text records read from one font table.
	/// </summary>
	internal LayerHandle CreateLayerHandle(TextFont2 font)
	{
		if (font == null)
		{
			return null;
		}
		LayerHandle target = new LayerHandle();
		target.SetIndex(this.fontTable.Intern(font));
		return target;
	}

	internal TextFont2 GetLayerValue(LayerHandle handle)
	{
		if (handle == null)
		{
			return null;
		}
		return this.fontTable[handle.GetIndex()];
	}

	/// <summary>
	/// The array goes into the same cache as pen dash patterns, so a vector handle and a pen can
	/// end up with the same slot.
	/// </summary>
	internal SlotIndexHolder CreateVectorHandle(float[] values)
	{
		if (values == null)
		{
			return null;
		}
		SlotIndexHolder target = new SlotIndexHolder();
		target.SetSlotIndex(this.floatArrayCache.AddOrGetIndex(values));
		return target;
	}

	internal float[] GetVectorValue(SlotIndexHolder handle)
	{
		if (handle == null)
		{
			return null;
		}
		return this.floatArrayCache[handle.GetSlotIndex()];
	}

	#endregion

	#region Converters

	/// <summary>
	/// Converts a list of point loops to segments.
	/// </summary>
	/// <param name="loops"></param>
	/// <returns></returns>
	internal SegmentHolder ConvertLoops(List<List<Vector3D2>> loops)
	{
		// Keeps the loop order and count: segment i is the result of ConvertLoop on loops[i], and
		// a null inner loop becomes a null segment.
		if (loops == null)
		{
			return null;
		}
		SegmentHolder target = new SegmentHolder();
		target.SetSegments(new ItemArrayHolder[loops.Count]);
		for (int index = 0; index < loops.Count; index++)
		{
			target.GetSegments()[index] = this.ConvertLoop(loops[index]);
		}
		return target;
	}

	/// <summary>
	/// Converts segments back to point loops, adding each point through the geometry helper.
	/// </summary>
	/// <returns></returns>
	internal List<List<Vector3D2>> ConvertLoopsBack(SegmentHolder segments, bool smoothing, bool blending, Matrix4 transform, float baseValue, bool transformOnly)
	{
		if (segments == null)
		{
			return null;
		}
		List<List<Vector3D2>> target = new List<List<Vector3D2>>();
		// Each segment becomes one inner list; ConvertLoopPoints returns null for a null segment,
		// and that null is added as is.
		for (int counter2 = 0; counter2 < segments.GetSegments().Length; counter2++)
		{
			target.Add(this.ConvertLoopPoints(segments.GetSegments()[counter2], smoothing, blending, transform, baseValue, transformOnly));
		}
		return target;
	}

	/// <summary>
	/// Converts segments back to point loops without a transform.
	/// </summary>
	/// <param name="segments"></param>
	/// <returns></returns>
	internal List<List<Vector3D2>> ConvertLoopsPoints(SegmentHolder segments)
	{
		if (segments == null)
		{
			return null;
		}
		List<List<Vector3D2>> target = new List<List<Vector3D2>>();
		for (int counter2 = 0; counter2 < segments.GetSegments().Length; counter2++)
		{
			// With a null transform, ConvertLoopTransformed returns the stored coordinates
			// unchanged, so the rasterize flag and quality passed here have no effect.
			target.Add(this.ConvertLoopTransformed(segments.GetSegments()[counter2], null, false, ZenviNor.ImageOptions.RasterizationQualityValue.High));
		}
		return target;
	}

	/// <summary>
	/// Converts a point list to an element array.
	/// </summary>
	/// <param name="loop"></param>
	/// <returns></returns>
	internal ItemArrayHolder ConvertLoop(List<Vector3D2> loop)
	{
		// Only X, Y and Z are kept for each point.
		if (loop == null)
		{
			return null;
		}
		ItemArrayHolder target = new ItemArrayHolder();
		target.SetItems(new Element2[loop.Count]);
		for (int index = 0; index < loop.Count; index++)
		{
			target.GetItems()[index] = ToElement(loop[index]);
		}
		return target;
	}

	/// <summary>
	/// The helpers append to target through ref, so the result need not have one point per element.
	/// </summary>
	internal List<Vector3D2> ConvertLoopPoints(ItemArrayHolder loop, bool smoothing, bool blending, Matrix4 transform, float baseValue, bool transformOnly)
	{
		if (loop == null)
		{
			return null;
		}
		List<Vector3D2> target = new List<Vector3D2>();
		for (int index = 0; index < loop.GetItems().Length; index++)
		{
			Vector3D2 point = ToVector(loop.GetItems()[index]);
			// transformOnly chooses plain transformation with baseValue. Otherwise smoothing and
			// blending go to the oriented helper as well.
			if (transformOnly)
			{
				TextGeometryHelper.AddTransformedPoint(point, transform, baseValue, ref target);
			}
			else
			{
				TextGeometryHelper.AddOrientedPointWithBase(smoothing, blending, point, transform, baseValue, ref target);
			}
		}
		return target;
	}

	/// <summary>
	/// Converts an element array to a point list, optionally transformed and quantized.
	/// </summary>
	/// <returns></returns>
	internal List<Vector3D2> ConvertLoopTransformed(ItemArrayHolder loop, Matrix4 worldTransform, bool rasterize, ZenviNor.ImageOptions.RasterizationQualityValue quality)
	{
		if (loop == null)
		{
			return null;
		}
		List<Vector3D2> target = new List<Vector3D2>();
		for (int index = 0; index < loop.GetItems().Length; index++)
		{
			Vector3D2 point = ToVector(loop.GetItems()[index]);
			// A null worldTransform leaves every point as stored. Otherwise each point is
			// transformed through a Point3D copy first.
			if (worldTransform != null)
			{
				ZenviNor.Primitives.Point3D p = new ZenviNor.Primitives.Point3D(point);
				// rasterize keeps the exact transformed coordinates. Otherwise PointQuantizer2
				// reduces them according to quality, so the same input can give different points
				// at different qualities.
				if (rasterize)
				{
					p.Transform(worldTransform);
					point = new Vector3D2(p.X, p.Y, p.Z);
				}
				else
				{
					p.Transform(worldTransform);
					point = PointQuantizer2.Quantize(p, quality);
				}
			}
			target.Add(point);
		}
		return target;
	}

	/// <summary>
	/// Rebuilds the dictionary that ConvertLoopMap flattened, using Indices[i] as the key of
	/// Blocks[i].
	/// </summary>
	internal Dictionary<int, List<List<Vector3D2>>> ConvertBlockData(GridData grid)
	{
		if (grid == null)
		{
			return null;
		}

		// The arrays are read as pairs, so grids with different lengths are rejected whole rather
		// than cut short.
		if (grid.Indices.Length != grid.Blocks.Length)
		{
			return null;
		}

		int ctr;
		Dictionary<int, List<List<Vector3D2>>> target = new Dictionary<int, List<List<Vector3D2>>>();
		for (ctr = 0; ctr < grid.Indices.Length; ctr++)
		{
			List<List<Vector3D2>> localValueList = new List<List<Vector3D2>>();
			foreach (Element2[] array in grid.Blocks[ctr])
			{
				List<Vector3D2> localPointList = new List<Vector3D2>();
				foreach (Element2 point in array)
				{
					localPointList.Add(ToVector(point));
				}
				localValueList.Add(localPointList);
			}
			// Dictionary.Add throws ArgumentException when Indices holds the same key twice, so
			// keys must be distinct.
			target.Add(grid.Indices[ctr], localValueList);
		}
		return target;
	}

	#endregion

	#region Entities

	private TextShapeState ConvertTextPlaceholder() { return null; }

	/// <summary>
	/// Takes an existing target so ConvertRaster can pass a RasterStyleOptions that already holds
	/// its options; otherwise a new DecoderState5 is made.
	/// </summary>
	private DecoderState5 ConvertText(TextShape shape, DecoderState5 target)
	{
		if (shape == null)
		{
			return null;
		}
		if (target == null)
		{
			target = new DecoderState5();
		}
		// The record's setters are reused as slots. SetWidth holds the font index, SetHeight the
		// brush index and SetPosition the pen-settings index, and RestoreText reads the same
		// getters back.
		target.SetIndex(this.transformIndex.GetOrAddIndex(shape.GetCurrent()));
		// The nested entity is converted as a full group record, so its pen, brush and children
		// are flattened as well.
		target.SetLayout(this.ConvertGroup(shape.GetNestedEntity(), null));
		target.SetBrush(shape.GetMode());
		target.SetWidth(this.fontTable.Intern(shape.GetFont()));
		target.SetHeight(this.brushRegistry.Register(shape.GetLocation()));
		target.SetPosition(this.pixelSettingsTable.GetOrAddIndex(this.ToPixelSettings(shape.GetBounds())));
		target.SetScale(shape.GetStoredOpacity());
		target.SetMatrix(ToElement(shape.GetPosition()));
		target.SetBuffer(shape.GetText().ToCharArray());
		target.SetPen(shape.GetSize());
		target.SetTolerance(shape.GetLineWidth());
		target.SetTag(shape.GetTag());
		target.SetIsDirty(shape.IsVisible());
		target.SetStyle(shape.GetColor());
		target.SetValue(this.valueTable.GetOrAddIndex(shape.GetValue()));
		CopyLabelToItem(target, shape);
		return target;
	}

	/// <summary>
	/// Copies the mask options into the record and replaces the target matrix with a matrix handle;
	/// ReadOptions undoes this on restore.
	/// </summary>
	private void WriteOptions(IConversionOptions target, IMaskOptions source)
	{
		if (source == null || target == null)
		{
			return;
		}
		target.SetSmoothing(source.GetSmoothing());
		target.SetBlending(source.GetBlending());
		target.SetSource(source.GetSource());
		target.SetQuality(source.GetQuality());
		target.SetTarget(this.CreateMatrixHandle(source.GetTarget()));
	}

	/// <summary>
	/// The options are written first, then ConvertGroup fills the same BlockReference as a group.
	/// The cast therefore returns the object made here.
	/// </summary>
	private BlockReference ConvertBlock(PathContext block)
	{
		if (block == null)
		{
			return null;
		}
		BlockReference target = new BlockReference();
		this.WriteOptions(target, block);
		return this.ConvertGroup(block, target) as BlockReference;
	}

	/// <summary>
	/// Same pattern as ConvertBlock: options first, then the text fields are written into the same
	/// record by ConvertText.
	/// </summary>
	private RasterStyleOptions ConvertRaster(RasterizedImage image)
	{
		if (image == null)
		{
			return null;
		}
		RasterStyleOptions target = new RasterStyleOptions();
		this.WriteOptions(target, image);
		return this.ConvertText(image, target) as RasterStyleOptions;
	}

	/// <summary>
	/// A null target creates a plain PageSetupState, while ConvertBlock passes a BlockReference so
	/// block records keep their subtype.
	/// </summary>
	private PageSetupState ConvertGroup(ShapeGroup group, PageSetupState target)
	{
		if (group == null)
		{
			return null;
		}
		if (target == null)
		{
			target = new PageSetupState();
		}
		// The pen goes through ToPixelSettings before indexing, so its brush and dash arrays are
		// stored as indices too.
		target.SetWidth(this.pixelSettingsTable.GetOrAddIndex(this.ToPixelSettings(group.GetPen())));
		target.SetHeight(this.brushRegistry.Register(group.GetPaint()));
		target.SetOwner(group.GetClip());
		target.SetValue(this.valueTable.GetOrAddIndex(group.GetValue()));
		this.FillOrdered(target, group);
		return target;
	}

	/// <summary>
	/// Restores only what ConvertText stored. The transforms, options and point list are accepted
	/// to match the dispatch signature but are not passed on.
	/// </summary>
	private TextShape RestoreText(DecoderState5 state, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, List<Vector3D2> points)
	{
		if (state == null)
		{
			return null;
		}
		// Each table lookup uses the slot that ConvertText wrote into the same getter, so the two
		// methods must stay in step.
		TextFont2 font = this.fontTable[state.GetWidth()];
		Brush3 brush = this.brushRegistry[state.GetHeight()];
		PenSettings pen = this.ToPenSettings(this.pixelSettingsTable[state.GetPosition()]);
		float scale = state.GetScale();
		Vector3D2 position = ToVector(state.GetMatrix());
		string text = new string(state.GetBuffer());
		FloatPoint size = state.GetPen();
		float tolerance = state.GetTolerance();
		TextShape shape = new TextShape(font, brush, pen, scale, position, text, size, tolerance);
		shape.SetMode(state.GetBrush());
		shape.SetTag(state.GetTag2());
		shape.SetVisible(state.GetIsDirty());
		shape.SetColor(state.GetStyle());
		shape.SetValue(this.valueTable[state.GetValue()]);
		shape.SetCurrent(this.transformIndex[state.GetIndex()]);
		// The nested group is restored with no transforms or options, so its children are never
		// transformed and add nothing to a point list.
		shape.SetStyle(this.RestoreGroup(state.GetLayout(), null, null, null, null, null, null, null, null));
		CopyLabelToNode(state, shape);
		return shape;
	}

	/// <summary>
	/// The new PathContext is both the options object and the group target, so the flags read from
	/// the record decide how the rest of the restore behaves.
	/// </summary>
	private PathContext RestoreBlock(BlockReference block, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, PenSettings pen, Brush3 brush, List<Vector3D2> points)
	{
		if (block == null)
		{
			return null;
		}
		PathContext context = new PathContext();
		this.ReadOptions(block, context);
		Matrix4 transform = null;
		// Worked case: with both apply flags set, world W and local L give W * L. With only the
		// local flag set, the result is L. With neither set, it is null, and the children get no
		// vertex transform.
		if (worldTransform != null)
		{
			if ((context.GetSource() & EntityFlags3.ApplyWorldTransform) != 0)
			{
				transform = worldTransform;
			}
		}
		if (localTransform != null && (context.GetSource() & EntityFlags3.ApplyLocalTransform) != 0)
		{
			if (transform != null)
			{
				transform *= localTransform;
			}
			else
			{
				transform = localTransform;
			}
		}
		// Passing context as the target makes RestoreGroup fill it, so the cast gets back the
		// PathContext built above.
		PathContext target = this.RestoreGroup(block, worldTransform, localTransform, context, transform, context, pen, brush, points) as PathContext;
		// The inherit flags replace the block's own restored pen and brush with the ones passed
		// in, but only when these are not null.
		if ((context.GetSource() & EntityFlags3.InheritPen) != 0 && pen != null && target != null)
		{
			target.SetPen(pen);
		}
		if ((context.GetSource() & EntityFlags3.InheritBrush) != 0 && brush != null && target != null)
		{
			target.SetPaint(brush);
		}
		return target;
	}

	/// <summary>
	/// The text part is rebuilt first without transforms; the image then takes the stored flags,
	/// target matrix and quality.
	/// </summary>
	private RasterizedImage RestoreRaster(RasterStyleOptions options, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions maskOptions, List<Vector3D2> points)
	{
		if (options == null)
		{
			return null;
		}
		RasterizedImage image = new RasterizedImage(this.RestoreText(options, null, null, null, null), options.GetSource(), this.GetMatrixValue(options.GetTarget()), options.GetQuality());
		Matrix4 transform = null;
		if (worldTransform != null)
		{
			if ((image.GetSource() & EntityFlags3.ApplyWorldTransform) != 0)
			{
				transform = worldTransform;
			}
		}
		if (localTransform != null && (image.GetSource() & EntityFlags3.ApplyLocalTransform) != 0)
		{
			if (transform != null)
			{
				transform *= localTransform;
			}
			else
			{
				transform = localTransform;
			}
		}
		// With no applicable transform, the image keeps the Transform2 that RestoreText read from
		// the transform table.
		if (transform == null)
		{
			return image;
		}
		// The image's own target matrix is multiplied in last, after the world and local
		// transforms.
		if (image.GetTarget() != null)
		{
			transform *= image.GetTarget();
		}
		// The cache key holds the 16 matrix elements followed by the quality.
		double[] key = new double[17];
		// Buffer.BlockCopy counts bytes, so Length * 8 copies Length eight-byte values into the
		// front of the key.
		Buffer.BlockCopy(transform.GetElements(), 0, key, 0, transform.GetElements().Length * 8);
		// The quality enum goes in as its integer value, so the same matrix at two qualities gives
		// two different keys.
		key[16] = (int)image.GetQuality();
		Transform2 affine = this.FindCachedMatrix(key);
		if (affine == null)
		{
			affine = TextGeometryHelper.ComputeAffineTransform(null, transform, image.GetQuality());
		}
		// The computed or cached affine transform replaces the stored current transform.
		image.SetCurrent(affine);
		return image;
	}

	/// <summary>
	/// Mirror of WriteOptions. The target matrix comes back from its handle, and a null handle
	/// gives a null matrix.
	/// </summary>
	private void ReadOptions(IConversionOptions source, IMaskOptions target)
	{
		if (target == null || source == null)
		{
			return;
		}
		target.SetSmoothing(source.GetSmoothing());
		target.SetBlending(source.GetBlending());
		target.SetSource(source.GetSource());
		target.SetQuality(source.GetQuality());
		target.SetTarget(this.GetMatrixValue(source.GetTarget()));
	}

	/// <summary>
	/// A caller may pass an existing group, as RestoreBlock does with its PathContext, so subtype
	/// state set earlier is kept.
	/// </summary>
	private ShapeGroup RestoreGroup(PageSetupState state, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, Matrix4 vertexTransform, ShapeGroup target, PenSettings pen, Brush3 brush, List<Vector3D2> points)
	{
		if (state == null)
		{
			return null;
		}
		if (target == null)
		{
			target = new ShapeGroup();
		}
		target.SetPen(this.ToPenSettings(this.pixelSettingsTable[state.GetWidth()]));
		target.SetPaint(this.brushRegistry[state.GetHeight()]);
		target.SetClip(state.GetOwner());
		target.SetValue(this.valueTable[state.GetValue()]);
		// Children are restored after the group's own fields, through RestoreOrdered and then
		// RestoreContainer.
		this.RestoreOrdered(state, target, worldTransform, localTransform, options, vertexTransform, pen, brush, points);
		return target;
	}

	private ElementCollection3 ConvertPoints(PointSequence3 sequence)
	{
		if (sequence == null)
		{
			return null;
		}
		ElementCollection3 target = new ElementCollection3();
		// The color is stored as its ARGB int in the item-count slot; RestorePoints rebuilds it
		// with new ArgbColor3 from that int.
		target.SetItemCount(sequence.GetKind().ToArgb());
		target.SetItems(new Element2[sequence.GetPoints().Count]);
		for (int index = 0; index < sequence.GetPoints().Count; index++)
		{
			target.GetItems()[index] = ToElement(sequence.GetPoints()[index]);
		}
		CopyLabelToItem(target, sequence);
		return target;
	}

	private PointSequence3 RestorePoints(ElementCollection3 collection, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, Matrix4 vertexTransform, List<Vector3D2> points)
	{
		if (collection == null)
		{
			return null;
		}
		Vector3D2[] vertices = null;
		Element2[] items = collection.GetItems();
		// Without both a vertex transform and options, points are restored exactly as stored.
		if (vertexTransform == null || options == null)
		{
			vertices = new Vector3D2[items.Length];
			for (int index = 0; index < items.Length; index++)
			{
				vertices[index] = ToVector(items[index]);
			}
		}
		else
		{
			// The flag branches run in order, and each starts again from the stored items. A later
			// matching flag therefore replaces the earlier result, so SimplifyPoints wins over
			// OrientPoints, which wins over TransformVertices.
			if ((options.GetSource() & EntityFlags3.TransformVertices) != 0)
			{
				vertices = new Vector3D2[items.Length];
				for (int index = 0; index < items.Length; index++)
				{
					vertices[index] = TextBlockBuilder.TransformVertex(ToVector(items[index]), vertexTransform, options.GetQuality());
				}
			}
			// The oriented helper appends through ref, so the count can differ from the number of
			// stored items.
			if ((options.GetSource() & EntityFlags3.OrientPoints) != 0)
			{
				List<Vector3D2> oriented = new List<Vector3D2>();
				for (int index = 0; index < items.Length; index++)
				{
					TextGeometryHelper.AddOrientedPoint(options.GetSmoothing(), options.GetBlending(), ToVector(items[index]), vertexTransform, ref oriented);
				}
				vertices = oriented.ToArray();
			}
			if ((options.GetSource() & EntityFlags3.SimplifyPoints) != 0)
			{
				List<Vector3D2> polyline = new List<Vector3D2>();
				for (int index = 0; index < items.Length; index++)
				{
					polyline.Add(ToVector(items[index]));
				}
				vertices = PointQuantizer2.SimplifyPolyline(polyline, vertexTransform, options.GetQuality()).ToArray();
			}
		}
		// When a transform and options are given but none of the three flags is set, vertices
		// stays null. The sequence is then dropped and nothing is added to points.
		if (vertices == null)
		{
			return null;
		}
		// The shared list gathers the final vertices of every point sequence restored under the
		// same call tree.
		if (points != null)
		{
			points.AddRange(vertices);
		}
		// The sequence is built from the final vertex array, so any transform above is already
		// applied.
		PointSequence3 sequence = new PointSequence3(vertices, new ArgbColor3(collection.GetItemCount()));
		CopyLabelToNode(collection, sequence);
		return sequence;
	}

	/// <summary>
	/// Only the closed flag is stored here; children and label go through FillContainer.
	/// </summary>
	private BoolFlagState ConvertPath(PathGeometry3 path)
	{
		if (path == null)
		{
			return null;
		}
		BoolFlagState target = new BoolFlagState();
		target.SetEnabled(path.IsClosed());
		this.FillContainer(target, path);
		return target;
	}

	private PathGeometry3 RestorePath(BoolFlagState state, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, Matrix4 vertexTransform, List<Vector3D2> points)
	{
		if (state == null)
		{
			return null;
		}
		PathGeometry3 path = new PathGeometry3();
		path.SetClosed(state.IsEnabled());
		// A path restores its children without the inherited pen and brush, but it passes the
		// transforms, options and point list through.
		this.RestoreContainer(state, path, worldTransform, localTransform, options, vertexTransform, null, null, points);
		return path;
	}

	/// <summary>
	/// Stores the value index, then the transform, layout group and children through FillOrdered.
	/// </summary>
	private SortableItem ConvertVisitable(VisitableNode2 node)
	{
		if (node == null)
		{
			return null;
		}
		SortableItem target = new SortableItem();
		target.SetValue(this.valueTable.GetOrAddIndex(node.GetValue()));
		this.FillOrdered(target, node);
		return target;
	}

	/// <summary>
	/// Child restore gets the pen and brush passed in, so inheritance reaches nested blocks.
	/// </summary>
	private VisitableNode2 RestoreVisitable(SortableItem item, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, Matrix4 vertexTransform, PenSettings pen, Brush3 brush, List<Vector3D2> points)
	{
		if (item == null)
		{
			return null;
		}
		VisitableNode2 node = new VisitableNode2();
		node.SetValue(this.valueTable[item.GetValue()]);
		this.RestoreOrdered(item, node, worldTransform, localTransform, options, vertexTransform, pen, brush, points);
		return node;
	}

	/// <summary>
	/// Reverses ToPixelSettings: the brush comes back from its index, and the two float arrays from
	/// their cache slots.
	/// </summary>
	private PenSettings ToPenSettings(PixelSettings settings)
	{
		if (settings == null)
		{
			return null;
		}
		PenSettings pen = new PenSettings(this.brushRegistry[settings.GetMode()], settings.GetSource(), settings.GetTarget());
		pen.SetWidth(settings.GetGamma());
		pen.SetBrush(settings.GetPalette());
		pen.SetCustomEndCap(settings.GetTransform());
		pen.SetScale(settings.GetThreshold());
		pen.SetMiterLimit(settings.GetScale());
		pen.SetAlignment(settings.GetOffset());
		pen.SetPen(settings.GetProfile());
		pen.SetDashStyle(settings.GetFormat());
		// GetWidth and GetHeight are used here as float-array cache slots, matching the
		// dashPattern and compoundArray indices passed to the PixelSettings constructor.
		pen.SetDashPattern(this.floatArrayCache[settings.GetWidth()]);
		pen.SetCompoundArray(this.floatArrayCache[settings.GetHeight()]);
		return pen;
	}

	/// <summary>
	/// The PixelSettings constructor arguments are positional, so a change to their order must be
	/// matched in ToPenSettings.
	/// </summary>
	private PixelSettings ToPixelSettings(PenSettings pen)
	{
		if (pen == null)
		{
			return null;
		}
		// The pen's GetPath result is registered as its brush, and ToPenSettings restores it from
		// that index.
		int brushIndex = this.brushRegistry.Register(pen.GetPath());
		float width = pen.GetWidth();
		AnchorPosition brush = pen.GetBrush();
		LineJoinStyle customEndCap = pen.GetCustomEndCap();
		LineCap3 startCap = pen.GetStartCap();
		LineCap3 endCap = pen.GetEndCap();
		float scale = pen.GetScale();
		float miterLimit = pen.GetMiterLimit();
		float alignment = pen.GetAlignment();
		ArcStyle penStyle = pen.GetPen();
		LineDashStyle dashStyle = pen.GetDashStyle();
		// Dash pattern and compound array share the float-array cache with vector handles.
		int dashPattern = this.floatArrayCache.AddOrGetIndex(pen.GetDashPattern());
		int compoundArray = this.floatArrayCache.AddOrGetIndex(pen.GetCompoundArray());
		return new PixelSettings(brushIndex, width, brush, customEndCap, startCap, endCap, scale, miterLimit, alignment, penStyle, dashStyle, dashPattern, compoundArray);
	}

	#endregion

	#region Helpers

	/// <summary>
	/// Children are converted before the label and tag are copied.
	/// </summary>
	private void FillContainer(ItemContainer target, ContainerElement source)
	{
		if (target == null || source == null)
		{
			return;
		}
		this.ConvertChildren(source, target);
		CopyLabelToItem(target, source);
	}

	private void RestoreContainer(ItemContainer source, ContainerElement target, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, Matrix4 vertexTransform, PenSettings pen, Brush3 brush, List<Vector3D2> points)
	{
		if (source == null || target == null)
		{
			return;
		}
		// Every child gets the same transforms, options, pen, brush and point list. ConvertNode
		// returns null for unknown records, and that null is passed to AddChild as is.
		foreach (LabeledItem child in source.GetChildItems())
		{
			target.AddChild(this.ConvertNode(child, worldTransform, localTransform, options, vertexTransform, pen, brush, points));
		}
		CopyLabelToNode(source, target);
	}

	/// <summary>
	/// Shared by groups, text-like ordered items and visitables: stores the transform index and the
	/// nested group, then the children.
	/// </summary>
	private void FillOrdered(OrderedItem target, ClippedDrawable source)
	{
		if (target == null || source == null)
		{
			return;
		}
		target.SetIndex(this.transformIndex.GetOrAddIndex(source.GetCurrent()));
		target.SetLayout(this.ConvertGroup(source.GetNestedEntity(), null));
		this.FillContainer(target, source);
	}

	private void RestoreOrdered(OrderedItem source, ClippedDrawable target, Matrix4 worldTransform, Matrix4 localTransform, IMaskOptions options, Matrix4 vertexTransform, PenSettings pen, Brush3 brush, List<Vector3D2> points)
	{
		if (source == null || target == null)
		{
			return;
		}
		target.SetCurrent(this.transformIndex[source.GetIndex()]);
		// The nested group is restored without any context, matching RestoreText, so transforms
		// apply only to the main children.
		target.SetNestedEntity(this.RestoreGroup(source.GetLayout(), null, null, null, null, null, null, null, null));
		this.RestoreContainer(source, target, worldTransform, localTransform, options, vertexTransform, pen, brush, points);
	}

	private void ConvertChildren(ContainerElement source, ItemContainer target)
	{
		if (source == null || target == null)
		{
			return;
		}
		// The child array is sized first; an entity ConvertEntity does not handle leaves a null
		// slot.
		target.SetChildItems(new LabeledItem[source.ChildCount()]);
		for (int index = 0; index < source.ChildCount(); index++)
		{
			target.GetChildItems()[index] = this.ConvertEntity(source[index]);
		}
	}

	/// <summary>
	/// Copies the label and turns the extended data into the tag; CopyLabelToNode does the reverse.
	/// </summary>
	private static void CopyLabelToItem(LabeledItem item, NodeBase5 node)
	{
		if (item == null || node == null)
		{
			return;
		}
		item.SetLabel(node.GetLabel());
		CopyExtendedDataToTag(item, node);
	}

	private static void CopyLabelToNode(LabeledItem item, NodeBase5 node)
	{
		if (item == null || node == null)
		{
			return;
		}
		node.SetLabel(item.GetLabel());
		CopyTagToExtendedData(item, node);
	}

	private static void CopyTagToExtendedData(LabeledItem item, NodeBase5 node)
	{
		if (item == null || node == null)
		{
			return;
		}

		// Each stored key/value pair is written back with Set; null char arrays become empty
		// strings through ToLabelPair.
		foreach (CharBuffers buffers in item.GetTag().Items)
		{
			LabelPair pair = ToLabelPair(buffers);
			node.GetExtendedData().Set(pair.GetFirst(), pair.GetSecond());
		}
	}

	private static void CopyExtendedDataToTag(LabeledItem item, NodeBase5 node)
	{
		if (item == null || node == null)
		{
			return;
		}

		EntryBuffer tag = default(EntryBuffer);
		// The tag holds this array, so the writes through GetTag().Items below fill the same array
		// after SetTag.
		tag.Items = new CharBuffers[node.GetExtendedData().GetCount()];
		item.SetTag(tag);
		int index = 0;
		foreach (LabelPair pair in node.GetExtendedData())
		{
			// Stops filling if the enumeration yields more pairs than GetCount reported, so the
			// array is never overrun.
			if (index >= node.GetExtendedData().GetCount())
			{
				return;
			}
			item.GetTag().Items[index] = ToCharBuffers(pair);
			index++;
		}
	}

	/// <summary>
	/// Only X, Y and Z are copied into the element struct, and ToVector reverses this.
	/// </summary>
	private static Element2 ToElement(Vector3D2 point)
	{
		Element2 target = default(Element2);
		target.X = point.GetX();
		target.Y = point.GetY();
		target.Z = point.GetZ();
		return target;
	}

	private static Element2 ToElement(ZenviNor.Primitives.Point3D point)
	{
		Element2 target = default(Element2);
		target.X = point.X;
		target.Y = point.Y;
		target.Z = point.Z;
		return target;
	}

	/// <summary>
	/// A null key or value array becomes an empty string, so the pair always has two non-null
	/// strings.
	/// </summary>
	private static LabelPair ToLabelPair(CharBuffers buffers)
	{
		string key = string.Empty;
		string value = string.Empty;
		if (buffers.Keys != null)
		{
			key = new string(buffers.Keys);
		}
		if (buffers.Values != null)
		{
			value = new string(buffers.Values);
		}
		return new LabelPair(key, value);
	}

	private static CharBuffers ToCharBuffers(LabelPair value)
	{
		CharBuffers target;
		target = default(CharBuffers);
		if (value == null)
		{
			return target;
		}
		// Null and empty strings both leave the array null, so after a round trip either one comes
		// back as an empty string.
		if (!string.IsNullOrEmpty(value.GetFirst()))
		{
			target.Keys = value.GetFirst().ToCharArray();
		}
		if (!string.IsNullOrEmpty(value.GetSecond()))
		{
			target.Values = value.GetSecond().ToCharArray();
		}
		return target;
	}

	/// <summary>
	/// Inverse of ToElement; elements carry no more than the three coordinates.
	/// </summary>
	private static Vector3D2 ToVector(Element2 item)
	{
		return new Vector3D2(item.X, item.Y, item.Z);
	}

	#endregion
}
