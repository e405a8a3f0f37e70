/// <summary>
/// Holds support types for a document model: a descriptor that sorts filtered resource contexts
/// into one root and a list of children, an options object for JPEG 2000 images, and a CAD text
/// codec whose read and write steps mirror each other. Two COLLADA readers follow an instance URL
/// to a library element and hand the work to that element's own handler. The remaining types are
/// small factories, a character-keyed map, a geometry builder that adds shapes to a drawing model's
/// store, a sorted-copy helper and writer overrides. The types share no state with one another.
/// </summary>
internal abstract class NodeGroup2 : ObjectDescriptor
{
    /// <summary>
    /// Set from the last filtered context whose label matches the root label; stays null when none
    /// matches.
    /// </summary>
    private BmpEntityGroup root;

    private System.Collections.Generic.List<FilteredItems> children;

    /// <summary>
    /// Takes the palette's context list, keeps only the entries MatchFilter accepts, then sends
    /// each one by label either to the root or to the children list.
    /// </summary>
    public NodeGroup2(ResourceContext context, string name) : base(context, name)
    {
        System.Collections.Generic.List<ResourceContext> list = GetPalette().eqzd();
        // The predicate delegate is built once on first use and cached in a static field, so later
        // instances reuse it.
        System.Predicate<ResourceContext> obj = MatchFilter.Predicate;
        if (obj == null)
        {
            obj = (MatchFilter.Predicate = MatchFilter.Instance.IsMatch);
        }
        System.Collections.Generic.List<ResourceContext> list2 = list.FindAll(obj);
        // The children list is sized to the filtered count, which is exact because every filtered
        // entry carries one of the two labels.
        SetChildren(new System.Collections.Generic.List<FilteredItems>(list2.Count));
        System.Collections.Generic.List<ResourceContext>.Enumerator enumerator = list2.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ResourceContext current = enumerator.Current;
            string label = current.GetLabel();
            if (label == ResourceStrings2.GetString(-923358903))
            {
                // The resolver must be a BmpEntityGroup here, otherwise the cast throws
                // InvalidCastException and construction fails.
                SetRoot((BmpEntityGroup)current.GetResolver());
            }
            else if (label == ResourceStrings2.GetString(-923358882))
            {
                // Same rule as for the root: a resolver of any other type than FilteredItems makes
                // the cast throw.
                Children().Add((FilteredItems)current.GetResolver());
            }
        }
    }

    public BmpEntityGroup Root()
    {
        return root;
    }

    private void SetRoot(BmpEntityGroup value)
    {
        root = value;
    }

    public System.Collections.Generic.List<FilteredItems> Children()
    {
        return children;
    }

    public void SetChildren(System.Collections.Generic.List<FilteredItems> value)
    {
        children = value;
    }

    [System.Serializable]
    private sealed class MatchFilter
    {
        public static System.Predicate<ResourceContext> Predicate;

        public static readonly MatchFilter Instance = new MatchFilter();

        /// <summary>
        /// Accepts a context only when its type key equals the expected key and its label equals
        /// one of the two labels the constructor dispatches on.
        /// </summary>
        internal bool IsMatch(ResourceContext context)
        {
            if (context.GetTypeKey() != ResourceStrings2.GetString(-923363772))
            {
                return false;
            }
            if (context.GetLabel() == ResourceStrings2.GetString(-923358903))
            {
                return true;
            }
            return context.GetLabel() == ResourceStrings2.GetString(-923358882);
        }
    }
}
internal sealed class Jpeg2000Options : ImageBase
{
    private ZenviNor.FileFormats.Jpeg2000.Jpeg2000Codec codec;

    private bool enabled;

    private string[] labels;

    private int[] sizes;

    /// <summary>
    /// Copy constructor: the label strings go into a new array of the same length, so changing an
    /// element in either object's array leaves the other as it was; a null source array leaves
    /// labels null.
    /// </summary>
    public Jpeg2000Options(Jpeg2000Options other)
        : base(other)
    {
        if (other.GetLabels() != null)
        {
            string[] array = new string[other.GetLabels().Length];
            for (int i = 0; i < other.GetLabels().Length; i++)
            {
                array[i] = other.GetLabels()[i];
            }
            SetLabels(array);
        }
        // The codec, the XMP packet and the sizes array are assigned by reference, so the copy and
        // the source refer to the same objects.
        codec = other.codec;
        auis = other.auis;
        enabled = other.enabled;
        sizes = other.sizes;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ZenviNor.XmpPacketWrapper GetXmpPacket()
    {
        return auis;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetXmpPacket(ZenviNor.XmpPacketWrapper value)
    {
        auis = value;
    }

    public string[] GetLabels()
    {
        return labels;
    }

    public void SetLabels(string[] value)
    {
        labels = value;
    }

    public ZenviNor.FileFormats.Jpeg2000.Jpeg2000Codec Codec()
    {
        return codec;
    }

    public void SetCodec(ZenviNor.FileFormats.Jpeg2000.Jpeg2000Codec value)
    {
        codec = value;
    }

    public int[] GetSizes()
    {
        return sizes;
    }

    public void SetSizes(int[] value)
    {
        sizes = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}
internal sealed class AttributeDefinitionCodec : CadTextStyler
{
    /// <summary>
    /// Reads the attribute definition fields in a fixed order that must match OnEntryStart field
    /// for field; reordering either method misaligns every later field.
    /// </summary>
    protected override void OnBeforeWrite()
    {
        // This leading value is read and discarded; the write side puts 0.0 in its place.
        ReadDoubleField();
        GetText().FirstAlignment.X = (ReadDouble());
        GetText().FirstAlignment.Y = (ReadDouble());
        GetText().SecondAlignmentPoint.X = (ReadDouble());
        GetText().SecondAlignmentPoint.Y = (ReadDouble());
        Read3DPointInto(GetText().ExtrusionDirection);
        GetText().Thickness = (ReadDoubleField());
        // Angles are stored in radians and kept in degrees in memory, e.g. a stored 1.5708 becomes
        // about 90.
        GetText().ObliqueAngle = (AngleConverter.RadiansToDegrees(ReadDoubleField()));
        GetText().TextRotation = (AngleConverter.RadiansToDegrees(ReadDoubleField()));
        GetText().TextHeight = (ReadDoubleField());
        GetText().ScaleX = (ReadDoubleField());
        GetText().DefaultValue = (ReadText());
        GetText().GenerationFlag = (ReadShort());
        GetText().HorizontalJustification = (ReadShort());
        GetText().VerticalJustification = (ReadShort());
    }

    /// <summary>
    /// Writes the same fields in the order OnBeforeWrite reads them, turning degrees back to
    /// radians, e.g. 90 becomes about 1.5708.
    /// </summary>
    protected override void OnEntryStart()
    {
        reader.WriteDouble(0.0);
        reader.WriteReal(GetText().FirstAlignment.X);
        reader.WriteReal(GetText().FirstAlignment.Y);
        reader.WriteReal(GetText().SecondAlignmentPoint.X);
        reader.WriteReal(GetText().SecondAlignmentPoint.Y);
        reader.WritePoint3D(GetText().ExtrusionDirection);
        reader.WriteDouble(GetText().Thickness);
        reader.WriteDouble(AngleConverter.DegreesToRadians(GetText().ObliqueAngle));
        reader.WriteDouble(AngleConverter.DegreesToRadians(GetText().TextRotation));
        reader.WriteDouble(GetText().TextHeight);
        reader.WriteDouble(GetText().ScaleX);
        WriteText(GetText().DefaultValue);
        reader.WriteSmallInt(GetText().GenerationFlag);
        reader.WriteSmallInt(GetText().HorizontalJustification);
        reader.WriteSmallInt(GetText().VerticalJustification);
    }
}
internal sealed class ObjectHeader2
{
    private int count;

    private int identifier;

    private short flags;

    public ObjectHeader2(int identifierValue, short flagsValue, int countValue)
    {
        SetIdentifier(identifierValue);
        SetFlags(flagsValue);
        SetCount(countValue);
    }

    public int Count()
    {
        return count;
    }

    private void SetCount(int value)
    {
        count = value;
    }

    public int Identifier()
    {
        return identifier;
    }

    private void SetIdentifier(int value)
    {
        identifier = value;
    }

    public short Flags()
    {
        return flags;
    }

    private void SetFlags(short value)
    {
        flags = value;
    }
}
internal sealed class SunObjectFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadSunObject();
    }
}
internal sealed class VisualStyleFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadVisualStyle();
    }
}
internal sealed class TimerReset : DictionaryVarObject2
{
    /// <summary>
    /// Writes a 64-bit zero in the slot that comes before the reactors.
    /// </summary>
    protected override void WriteBeforeReactors()
    {
        WriteInt64(0L);
    }
}
internal sealed class InstanceNodeResolver : ColladaReaderBase
{
    /// <summary>
    /// Follows an instance node URL: it checks the inputs, finds the named node in the library
    /// nodes, binds it with the controller of the holder and lets the bound element's handler read
    /// into the same container. Any failed step returns silently.
    /// </summary>
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
        {
            return;
        }
        // The URL must start with the expected prefix; TrimStart then strips every leading '#', so
        // "#n1" and "##n1" both look up "n1".
        if (!(holder.Element() is ZenviNor.FileFormats.Collada.FileParser.Elements.InstanceNode instanceNode) || string.IsNullOrEmpty(instanceNode.Url) || !instanceNode.Url.StartsWith(ResourceStrings2.GetString(-923331296)))
        {
            return;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Node node = ColladaElementResolver<ZenviNor.FileFormats.Collada.FileParser.Elements.Node, ZenviNor.FileFormats.Collada.FileParser.Elements.LibraryNodes>.FindElement(instanceNode.Url.TrimStart(new char[1] { '#' }), collada);
        if (node == null)
        {
            return;
        }
        ElementHolder target = node.BindElement(GetControllerOf(holder));
        if (target == null)
        {
            return;
        }
        ColladaReaderBase handler = target.CreateHandler();
        if (handler != null)
        {
            handler.ReadNode(target, container, builder, collada);
        }
    }

    /// <summary>
    /// Same resolution chain as ReadNode, but without the container check; it returns false with
    /// both outputs null at any failed step, else the result and outputs of the target handler's
    /// call.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 first, out Vector3D2 second)
    {
        first = null;
        second = null;
        if (collada == null || collada.Items == null || holder == null)
        {
            return false;
        }
        if (!(holder.Element() is ZenviNor.FileFormats.Collada.FileParser.Elements.InstanceNode instanceNode) || string.IsNullOrEmpty(instanceNode.Url) || !instanceNode.Url.StartsWith(ResourceStrings2.GetString(-923331296)))
        {
            return false;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Node node = ColladaElementResolver<ZenviNor.FileFormats.Collada.FileParser.Elements.Node, ZenviNor.FileFormats.Collada.FileParser.Elements.LibraryNodes>.FindElement(instanceNode.Url.TrimStart(new char[1] { '#' }), collada);
        if (node == null)
        {
            return false;
        }
        ElementHolder target = node.BindElement(GetControllerOf(holder));
        if (target == null)
        {
            return false;
        }
        ColladaReaderBase handler = target.CreateHandler();
        if (handler == null)
        {
            return false;
        }
        return handler.TryReadInputs(target, collada, out first, out second);
    }
}
internal sealed class InstanceWithExtraResolver : ColladaReaderBase
{
    /// <summary>
    /// Resolves the URL to a visual scene in the visual scene library and builds its base element
    /// with CreateBase, with no controller binding; the rest matches InstanceNodeResolver.ReadNode.
    /// </summary>
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
        {
            return;
        }
        if (!(holder.Element() is ZenviNor.FileFormats.Collada.FileParser.Elements.InstanceWithExtra instanceWithExtra) || string.IsNullOrEmpty(instanceWithExtra.Url) || !instanceWithExtra.Url.StartsWith(ResourceStrings2.GetString(-923331296)))
        {
            return;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.VisualScene visualScene = ColladaElementResolver<ZenviNor.FileFormats.Collada.FileParser.Elements.VisualScene, ZenviNor.FileFormats.Collada.FileParser.Elements.LibraryVisualScenes>.FindElement(instanceWithExtra.Url.TrimStart(new char[1] { '#' }), collada);
        if (visualScene == null)
        {
            return;
        }
        ElementHolder target = visualScene.CreateBase();
        if (target == null)
        {
            return;
        }
        ColladaReaderBase handler = target.CreateHandler();
        if (handler != null)
        {
            handler.ReadNode(target, container, builder, collada);
        }
    }

    /// <summary>
    /// Returns false with null outputs when the scene or its handler cannot be found, otherwise
    /// whatever the scene handler's TryReadInputs returns.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 first, out Vector3D2 second)
    {
        first = null;
        second = null;
        if (collada == null || collada.Items == null || holder == null)
        {
            return false;
        }
        if (!(holder.Element() is ZenviNor.FileFormats.Collada.FileParser.Elements.InstanceWithExtra instanceWithExtra) || string.IsNullOrEmpty(instanceWithExtra.Url) || !instanceWithExtra.Url.StartsWith(ResourceStrings2.GetString(-923331296)))
        {
            return false;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.VisualScene visualScene = ColladaElementResolver<ZenviNor.FileFormats.Collada.FileParser.Elements.VisualScene, ZenviNor.FileFormats.Collada.FileParser.Elements.LibraryVisualScenes>.FindElement(instanceWithExtra.Url.TrimStart(new char[1] { '#' }), collada);
        if (visualScene == null)
        {
            return false;
        }
        ElementHolder target = visualScene.CreateBase();
        if (target == null)
        {
            return false;
        }
        ColladaReaderBase handler = target.CreateHandler();
        if (handler == null)
        {
            return false;
        }
        return handler.TryReadInputs(target, collada, out first, out second);
    }
}
internal sealed class CharacterMap3
{
    internal int level;

    /// <summary>
    /// Reset replaces this stack and the dictionary with new empty ones instead of clearing them.
    /// </summary>
    internal System.Collections.Stack scopeStack = new System.Collections.Stack();

    internal System.Collections.Generic.Dictionary<char, object> entries = new System.Collections.Generic.Dictionary<char, object>();

    public int Level()
    {
        return level;
    }

    /// <summary>
    /// Pairs an owner with a start rectangle; the end rectangle is taken from the owner's bounds
    /// when the entry is built.
    /// </summary>
    public sealed class MappingEntry
    {
        internal FloatRect StartValue;

        internal FloatRect EndValue;

        internal PathBuilder5 OwnerNode;

        public MappingEntry(PathBuilder5 owner, FloatRect start)
        {
            OwnerNode = owner;
            EndValue = owner.GetBounds();
            StartValue = start;
        }

        public PathBuilder5 Owner()
        {
            return OwnerNode;
        }

        public FloatRect Start()
        {
            return StartValue;
        }

        public FloatRect End()
        {
            return EndValue;
        }
    }

    public CharacterMap3()
    {
        entries = new System.Collections.Generic.Dictionary<char, object>();
    }

    public CharacterMap3(int capacity)
    {
        entries = new System.Collections.Generic.Dictionary<char, object>(capacity);
    }

    /// <summary>
    /// Returns null for an absent key; a stored value that is not a MappingEntry makes the cast
    /// throw.
    /// </summary>
    public MappingEntry Find(char key)
    {
        if (entries.ContainsKey(key))
        {
            return (MappingEntry)entries[key];
        }
        return null;
    }

    /// <summary>
    /// Replaces an existing key or inserts an absent one. The result is always null.
    /// </summary>
    public MappingEntry Add(char key, MappingEntry entry)
    {
        entries[key] = entry;
        return null;
    }

    /// <summary>
    /// Drops all entries, any capacity given to the constructor, the level and the stack, leaving
    /// the map as it was after the parameterless constructor.
    /// </summary>
    public void Reset()
    {
        entries = new System.Collections.Generic.Dictionary<char, object>();
        level = 0;
        scopeStack = new System.Collections.Stack();
    }
}
internal sealed class PolylineBuilder3
{
    private ItemCollection6 group;

    private DrawingModel model;

    public PolylineBuilder3(DrawingModel drawingModel)
    {
        group = new ItemCollection6();
        model = drawingModel;
        // Every builder sets the model's precision to 1000 on construction.
        drawingModel.SetPrecision(1000);
    }

    public DrawingModel Context()
    {
        return model;
    }

    public void MoveTo(double x, double y)
    {
        model.SetMinX(x);
        model.SetMaxY(y);
    }

    public void LineTo(double x, double y)
    {
        model.SetOffsetX(x);
        model.SetOffsetY(y);
    }

    /// <summary>
    /// Passes the group to the cache only once; after this call group is null, so a repeated Finish
    /// does nothing and shapes added later get a null owner.
    /// </summary>
    public void Finish()
    {
        if (group != null)
        {
            model.GetCache().femv(group);
        }
        group = null;
    }

    /// <summary>
    /// Builds a point from the pair's coordinates, attaches it to the current group and adds it to
    /// the store; AddPoint, AddPolygon and AddText follow the same three steps.
    /// </summary>
    public void AddCircle(CoordinatePair pair)
    {
        Point2D2 point = new Point2D2(pair.GetX(), pair.GetY());
        point.SetOwner(group);
        model.GetShapes().GetStore().akfh(point);
    }

    public void AddPoint(DoublePair pair)
    {
        CoordinatePoint point = new CoordinatePoint(pair.First(), pair.Second());
        point.SetAppearance(group);
        model.GetShapes().GetStore().akfh(point);
    }

    public void AddPolygon(AffineTransform2 transform)
    {
        // The triangle takes the transform's six values A to F in that order.
        Triangle2D triangle = new Triangle2D(transform.A(), transform.B(), transform.C(), transform.D(), transform.E(), transform.F());
        triangle.SetStyle(group);
        model.GetShapes().GetStore().akfh(triangle);
    }

    public void AddText(PairedMeasure measure)
    {
        Point2D5 point = new Point2D5(measure.GetFirstValue(), measure.GetSecondValue());
        point.SetLayer(group);
        model.GetShapes().GetStore().akfh(point);
    }

    /// <summary>
    /// Adds the holder's geometries to the store as they are, without copies and without setting a
    /// group.
    /// </summary>
    internal void AddEntities(StateHolder holder)
    {
        foreach (IGeometry item in holder.GetStore())
        {
            model.GetShapes().GetStore().akfh(item);
        }
    }

    /// <summary>
    /// Each geometry is duplicated before __nafd033dffe6be6bb17ad0e90 is called with the offsets,
    /// so the holder's own items stay unchanged.
    /// </summary>
    internal void AddEntities(StateHolder holder, double offsetX, double offsetY)
    {
        foreach (IGeometry item in holder.GetStore())
        {
            IGeometry copy = item.Duplicate();
            copy.__nafd033dffe6be6bb17ad0e90(offsetX, offsetY);
            model.GetShapes().GetStore().akfh(copy);
        }
    }
}
internal static class SortedCopyHelper
{
    /// <summary>
    /// Returns a new list of the items ordered by the comparer, using each item as its own sort
    /// key; a null list throws ArgumentNullException.
    /// </summary>
    public static System.Collections.Generic.List<T> ToSortedList<T>(System.Collections.Generic.IList<T> list, System.Collections.Generic.IComparer<T> comparer)
    {
        if (list == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923558022));
        }
        // The identity key selector is created on the first call for each T and reused from the
        // static field afterwards.
        return new System.Collections.Generic.List<T>(new KeyOrderedSequence<T, T>(list, IdentityHolder<T>.Identity ?? (IdentityHolder<T>.Identity = (T item) => item), comparer));
    }

    [System.Serializable]
    private sealed class IdentityHolder<T0>
    {
        public static readonly IdentityHolder<T0> Instance;

        public static ValueConverter5<T0, T0> Identity;

        static IdentityHolder()
        {
            Instance = new IdentityHolder<T0>();
        }
    }
}
/// <summary>
/// Reports extended data for every entity this handler deals with.
/// </summary>
internal sealed class AlwaysSupported : CadEntityHandler2
{
    public override bool HasExtendedData()
    {
        return true;
    }
}
internal sealed class DwgTextWriter : VertexCountingWriter
{
    /// <summary>
    /// Order matters: the data list is prepared before the base close runs, and the context state
    /// is synced only after it.
    /// </summary>
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    /// <summary>
    /// Strings go to AddStringValue and never reach the base writer.
    /// </summary>
    public override void WriteString(string value)
    {
        AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        // OnUpdate runs before the base initialization.
        OnUpdate();
        base.OnInitialize();
    }
}
internal sealed class ShapeFactory3 : ICadEntityProvider
{
    /// <summary>
    /// Each call returns a new CadShape.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadShape();
    }
}
