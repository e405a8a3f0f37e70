/*
 * Maps types to handler objects in two tables and resolves an item by the interfaces its runtime
 * type implements. Collection owners go through the converter table and run with
 * IEntityConverter2.Convert. Profile definitions go through the visitor table and run with
 * IPrimitiveVisitor.Visit. Either Resolve returns null when none of the item's interfaces is
 * registered. The constructor fills both tables, and GetInstance hands out an instance created on
 * first use.
 */
using System;
using System.Collections;

/// <summary>
/// Finds the handler of an item by the interfaces it implements.
/// </summary>
internal sealed class TypeHandlerRegistry3
{
	/// <summary>
	/// Set by GetInstance on its first call. The constructor is public, so separate instances can
	/// still be created.
	/// </summary>
	private static TypeHandlerRegistry3 instance;
	/// <summary>
	/// Keys are types and values are handler instances. Hashtable.Add throws ArgumentException on a
	/// repeated key, so a type can be registered only once per table.
	/// </summary>
	private readonly Hashtable converters = new Hashtable();
	private readonly Hashtable visitors = new Hashtable();

	public TypeHandlerRegistry3()
	{
		RegisterConverters();
		RegisterVisitors();
	}

	private void RegisterVisitors()
	{
		// Resolve casts each value found here to IPrimitiveVisitor, so a registered visitor that
		// lacks it throws InvalidCastException when matched.
		visitors.Add(typeof(IIfcPlacement), new PlacementVisitor());
		visitors.Add(typeof(IIfcContainerItem), new DrawingObjectConverter());
		visitors.Add(typeof(IEntity), new ArcSweepFactory());
		visitors.Add(typeof(IIfcEntityIndex), new ChildCollector2());
		visitors.Add(typeof(IIfcMeasures), new FrameGeometryBuilder());
		visitors.Add(typeof(IBoundedElement), new OutlineGeometryBuilder());
		visitors.Add(typeof(IBoundedEntity), new RoundedRectangleOutline());
		visitors.Add(typeof(IParentLink), new EntityStyleApplier());
		visitors.Add(typeof(IPlacedEntity), new ArcGeometryFactory());
		visitors.Add(typeof(IDimensionalEntity), new OutlineBuilder());
		visitors.Add(typeof(IPlanarSpan), new RoundedRectangleBuilder());
		visitors.Add(typeof(IRectangleProfileParameters), new RectangleOutlineBuilder());
		visitors.Add(typeof(IIfcNumericEntity), new QuadOutlineBuilder());
		visitors.Add(typeof(IBoundingVolume), new SectionOutlineBuilder2());
		visitors.Add(typeof(IBounds), new SectionOutlineBuilder());
		visitors.Add(typeof(IBoundingBoxProvider), new RoundedRectangleShape());
	}

	private void RegisterConverters()
	{
		// Resolve casts each value found here to IEntityConverter2, so a registered converter that
		// lacks it throws InvalidCastException when matched.
		converters.Add(typeof(IIfcPairSource), new CurveBuilder2());
		converters.Add(typeof(CurveSource), new BezierPathBuilder());
		converters.Add(typeof(IIfcBoundedCurve), new BoxMeshBuilder());
		converters.Add(typeof(IMeasurableEntity2), new ArcCurveBuilder());
		converters.Add(typeof(IChildCollection), new DrawableCollector());
		converters.Add(typeof(IIfcRelatedObject), new RelatedItemsCollector());
		converters.Add(typeof(IIfcSelectable), new GeometryResolver());
		converters.Add(typeof(IParametricEntity), new CircleBoundaryFactory());
		converters.Add(typeof(IDimension), new ExtrusionMeshFactory());
		converters.Add(typeof(ElementSource), new ElementCollector());
		converters.Add(typeof(IGeometryEntity), new RepresentationResolver());
		converters.Add(typeof(IBlockEntity), new EntityPartCollector());
		converters.Add(typeof(IIfcCollectionOwner2), new RecursiveItemCollector());
		converters.Add(typeof(IIfcSelectSource), new SelectResolver());
		converters.Add(typeof(IBoundedSpaceEntity), new IfcEntityConverter());
		converters.Add(typeof(IIfcCollectionHolder2), new ClosedLoopBuilder());
		converters.Add(typeof(IGeometryEntity2), new EntityConverter3());
		converters.Add(typeof(IIfcProduct), new ProductConverter());
		converters.Add(typeof(IIfcRepresentation), new LineOffsetBuilder());
		converters.Add(typeof(IBoundedHalfSpaceShape), new ObjectCaster());
		converters.Add(typeof(IIfcAggregate), new EdgeListBuilder());
		converters.Add(typeof(IIfcCollectionHolder3), new PolylineSegmentBuilder());
		converters.Add(typeof(IPolyLoopPoints), new SegmentConverter());
		converters.Add(typeof(IIfcProfileEntity), new BoxMeshBuilder2());
		converters.Add(typeof(IOffsetSpan), new ArcPathBuilder());
		converters.Add(typeof(IIfcDimensional), new ArcSegmentsBuilder());
		converters.Add(typeof(IIfcCollectionHolder), new EdgeListBuilder2());
		converters.Add(typeof(IIfcSelectCollection), new IfcSelectValueCollector());
		converters.Add(typeof(IIfcCurveLike), new CircleSetBuilder());
		converters.Add(typeof(IPositionedLink), new OffsetCurveBuilder());
		converters.Add(typeof(IEntityDescriptor), new AnnotationTextFactory());
		converters.Add(typeof(IIfcRecord), new CurveConverter());
	}

	public static TypeHandlerRegistry3 GetInstance()
	{
		TypeHandlerRegistry3 result = instance;
		if (result == null)
		{
			result = new TypeHandlerRegistry3();
			instance = result;
		}

		return result;
	}

	/// <summary>
	/// A null item throws NullReferenceException when FindHandler calls GetType on it.
	/// </summary>
	public ItemCollections Resolve(IIfcCollectionOwner item)
	{
		object handler = FindHandler(converters, item);
		if (handler != null)
		{
			return ((IEntityConverter2)handler).Convert(item);
		}

		return null;
	}

	public ItemCollections Resolve(IProfileDefinition item)
	{
		object handler = FindHandler(visitors, item);
		if (handler != null)
		{
			return ((IPrimitiveVisitor)handler).Visit(item);
		}

		return null;
	}

	private static object FindHandler(Hashtable table, object item)
	{
		Type[] interfaces = item.GetType().GetInterfaces();
		// Walks the array returned by GetInterfaces from its last entry to its first and returns
		// the handler of the first registered type it meets. When an item implements several
		// registered interfaces, the one nearest the end of that array wins. Inherited interfaces
		// are listed too, so a handler registered for a base interface is still found.
		for (int i = interfaces.Length - 1; i >= 0; i--)
		{
			if (table.ContainsKey(interfaces[i]))
			{
				return table[interfaces[i]];
			}
		}

		return null;
	}
}
