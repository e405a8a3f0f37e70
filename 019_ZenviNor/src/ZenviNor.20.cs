/// <summary>
/// Turns a tree of mesh elements into IGES drawables, one array per top-level element.
/// CollectDrawables recurses: CreateOwnDrawables gets the element's own drawables through a
/// per-instance cache, AddChildDrawables appends each child's recursive result, and ApplyTransforms
/// then maps every collected point, so a parent's transforms also move its children after their
/// own. Each transform is a PointTransform delegate bound to a small context object and run by
/// ApplyTransform, which rebuilds each drawable from its mapped points. Alongside sit IFC entity
/// factories, a bit-packed object header, DWF page-header parsing, a stream resolver and a
/// name-keyed rule cache.
/// </summary>
internal sealed class DrawableTransformer : IDrawableBuilder
{
    /// <summary>
    /// Lives as long as the transformer, so an element met in an earlier BuildDrawables call, or
    /// twice in one tree, reuses its first drawables (re-bound to new properties) instead of being
    /// built again. A null value is stored for elements that produced nothing.
    /// </summary>
    private global::System.Collections.Generic.Dictionary<IMeshElement, global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[]> cache = new global::System.Collections.Generic.Dictionary<IMeshElement, global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[]>();
    public DrawableTransformer()
    {
    }

    /// <summary>
    /// Returns a jagged array parallel to elements: result[i] holds everything drawn for
    /// elements[i] and its descendants. Roots get no parent and no parent properties. An empty
    /// input gives an empty result.
    /// </summary>
    public global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[][] BuildDrawables(IMeshElement[] elements, DrawableBase2 drawableBase, ContextOptions options, ISourceProvider sourceProvider)
    {
        global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[][] result = new global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[elements.Length][];
        for (int index = 0; index < elements.Length; index++)
        {
            result[index] = CollectDrawables(elements[index], null, null, drawableBase, options, sourceProvider, cache);
        }

        return result;
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CollectDrawables(IMeshElement element, IMeshElement parent, global::ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties parentProperties, DrawableBase2 drawableBase, ContextOptions options, ISourceProvider sourceProvider, global::System.Collections.Generic.IDictionary<IMeshElement, global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[]> drawableCache)
    {
        global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables;
        global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable> collected = new global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable>();
        // Own drawables go into collected first, then each child's in order, so the output order
        // is the element followed by its descendants depth-first.
        global::ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties = CreateOwnDrawables(element, parent, parentProperties, drawableBase, options, collected, drawableCache);
        AddChildDrawables(element, drawableBase, options, sourceProvider, drawableCache, collected, properties);
        drawables = collected.ToArray();
        // Transforms run after the children are added, so this element's matrix, rotation, scale
        // and offset steps also act on its children's points, which already carry the children's
        // own transforms from the recursive call.
        drawables = ApplyTransforms(element, drawables);
        foreach (global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable drawable in drawables)
        {
            // Children were stamped in their own recursive calls, so only drawables still
            // unlabelled take this element's level; the deepest owner's level wins.
            if (drawable.EntityUID == null)
            {
                drawable.EntityUID = element.GetLevel().ToString();
            }
        }

        return drawables;
    }

    private static global::ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties CreateOwnDrawables(IMeshElement element, IMeshElement parent, global::ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties parentProperties, DrawableBase2 drawableBase, ContextOptions options, global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable> collected, global::System.Collections.Generic.IDictionary<IMeshElement, global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[]> drawableCache)
    {
        global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables = null;
        // Properties are created on every visit, even for cached elements, because each visit may
        // have a different parent and parent properties.
        global::ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties = drawableBase.CreateProperties(element, parent, parentProperties);
        if (drawableCache.TryGetValue(element, out drawables))
        {
            // A cached null means the element produced no drawables on its first visit; nothing is
            // rebuilt.
            if (drawables != null)
            {
                for (int index = 0; index < drawables.Length; index++)
                {
                    // Replaces entries inside the cached array itself, so the cache keeps the
                    // drawables bound to the latest properties for the next visit.
                    drawables[index] = drawables[index].GetNewPropsDrawable(properties);
                }
            }
        }
        else
        {
            // Only elements that are DrawableBase can produce drawables; IIgesDrawableSource is
            // tested before IDrawableFactory, so an element implementing both uses the
            // properties-only overload.
            if (element is DrawableBase)
            {
                if (element is IIgesDrawableSource)
                {
                    drawables = ((IIgesDrawableSource)element).CreateDrawables(properties);
                }
                else if (element is IDrawableFactory)
                {
                    drawables = ((IDrawableFactory)element).CreateDrawables(options, properties);
                }
            }

            // Add cannot meet a duplicate key here because TryGetValue just missed; the stored
            // value may be null.
            drawableCache.Add(element, drawables);
        }

        if (drawables != null)
        {
            collected.AddRange(drawables);
        }

        // Returned so AddChildDrawables can hand these properties to the children of an
        // IChildProvider.
        return properties;
    }

    private void AddChildDrawables(IMeshElement element, DrawableBase2 drawableBase, ContextOptions options, ISourceProvider sourceProvider, global::System.Collections.Generic.IDictionary<IMeshElement, global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[]> drawableCache, global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable> collected, global::ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties)
    {
        bool inheritsParent = false;
        IMeshElement[] children = null;
        // ICadNode is tested first: its children start fresh with no parent or parent properties,
        // while IChildProvider children receive this element and its properties. An element
        // implementing both takes the ICadNode path.
        if (element is ICadNode)
        {
            children = ((ICadNode)element).GetChildren();
        }
        else if (element is IChildProvider)
        {
            children = ((IChildProvider)element).GetChildren();
            inheritsParent = true;
        }

        if (children != null)
        {
            foreach (IMeshElement child in children)
            {
                // Null child slots are skipped; an element with neither interface, or with a null
                // child array, adds nothing.
                if (child != null)
                {
                    global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] childDrawables = CollectDrawables(child, inheritsParent ? element : null, inheritsParent ? properties : null, drawableBase, options, sourceProvider, drawableCache);
                    collected.AddRange(childDrawables);
                }
            }
        }
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ApplyTransforms(IMeshElement element, global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables)
    {
        // Order matters: matrix first, then the ICadNode steps, then the IScalarValue3, IWeighted
        // and IPoint3DProvider steps, each acting on the previous step's output. GetTransform is
        // called twice, once for the test and once for the value.
        if (element.GetTransform() != null)
        {
            drawables = ApplyMatrix(drawables, element.GetTransform());
        }

        if (element is ICadNode)
        {
            // PassThrough returns its input as is and ApplyIdentity copies each point unchanged,
            // so for an ICadNode these two steps rebuild the drawables without moving any point.
            drawables = PassThrough(drawables, (ICadNode)element);
            drawables = ApplyIdentity(drawables, (ICadNode)element);
        }

        if (element is IScalarValue3)
        {
            drawables = ApplyRotation(drawables, (IScalarValue3)element);
        }

        if (element is IWeighted)
        {
            drawables = ApplyScale(drawables, (IWeighted)element);
        }

        if (element is IPoint3DProvider)
        {
            drawables = ApplyOffset(drawables, (IPoint3DProvider)element);
        }

        return drawables;
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ApplyOffset(global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables, IPoint3DProvider provider)
    {
        // The context holds the provider so the delegate reads the position for every point; the
        // same provider is passed as the IMeasurable argument, which Offset ignores.
        DrawableTransformer.OffsetContext context = new DrawableTransformer.OffsetContext();
        context.provider = provider;
        DrawableTransformer.PointTransform transform = new DrawableTransformer.PointTransform(context.Offset);
        return ApplyTransform(drawables, context.provider, transform);
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ApplyScale(global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables, IWeighted weighted)
    {
        // Each point is passed with the IWeighted weight to PointMath2.Rotate; the weight is read
        // once per point.
        DrawableTransformer.ScaleContext context = new DrawableTransformer.ScaleContext();
        context.scale = weighted;
        DrawableTransformer.PointTransform transform = new DrawableTransformer.PointTransform(context.Scale);
        return ApplyTransform(drawables, context.scale, transform);
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ApplyRotation(global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables, IScalarValue3 value)
    {
        // Each point goes to PointMath2.Scale with the scalar value as both the first and second
        // factor and 1 as the third.
        DrawableTransformer.RotationContext context = new DrawableTransformer.RotationContext();
        context.rotation = value;
        DrawableTransformer.PointTransform transform = new DrawableTransformer.PointTransform(context.Rotate);
        return ApplyTransform(drawables, context.rotation, transform);
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ApplyIdentity(global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables, ICadNode node)
    {
        // The identity delegate is created on first use and kept in a static field, so every
        // transformer instance shares it afterwards.
        DrawableTransformer.PointTransform transform = DrawableTransformer.TransformCache.CachedTransform;
        if (transform == null)
        {
            transform = new DrawableTransformer.PointTransform((global::ZenviNor.Primitives.Point3D point, IMeasurable measurable) =>
            {
                return new global::ZenviNor.Primitives.Point3D(point.X, point.Y, point.Z);
            });
            DrawableTransformer.TransformCache.CachedTransform = transform;
        }

        return ApplyTransform(drawables, node, transform);
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] PassThrough(global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables, ICadNode node)
    {
        return drawables;
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ApplyMatrix(global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables, IPointArrayProvider provider)
    {
        // owner is needed because TransformByMatrix is an instance method; the provider doubles as
        // the IMeasurable argument.
        DrawableTransformer.MatrixTransformContext context = new DrawableTransformer.MatrixTransformContext();
        context.owner = this;
        context.transform = provider;
        DrawableTransformer.PointTransform transform = new DrawableTransformer.PointTransform(context.Transform);
        return ApplyTransform(drawables, context.transform, transform);
    }

    private global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] ApplyTransform(global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drawables, IMeasurable measurable, DrawableTransformer.PointTransform transform)
    {
        // Builds a new outer array and new point arrays, leaving the input drawables untouched;
        // each output comes from GetTransformedDrawable with the points in their original order.
        // An empty input gives an empty result.
        global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] result = new global::ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[drawables.Length];
        for (int index = 0; index < result.Length; index++)
        {
            global::ZenviNor.Primitives.Point3D[] points = new global::ZenviNor.Primitives.Point3D[drawables[index].AllPoints.Length];
            for (int pointIndex = 0; pointIndex < points.Length; pointIndex++)
            {
                points[pointIndex] = transform(drawables[index].AllPoints[pointIndex], measurable);
            }

            result[index] = drawables[index].GetTransformedDrawable(points);
        }

        return result;
    }

    private sealed class MatrixTransformContext
    {
        public DrawableTransformer owner;
        public IPointArrayProvider transform;
        internal global::ZenviNor.Primitives.Point3D Transform(global::ZenviNor.Primitives.Point3D point, IMeasurable measurable)
        {
            return owner.TransformByMatrix(point, transform);
        }
    }

    private global::ZenviNor.Primitives.Point3D TransformByMatrix(global::ZenviNor.Primitives.Point3D point, IPointArrayProvider provider)
    {
        // The matrix and origin are fetched again for every point. Example: point (1,2,3) with
        // rows (0,-1,0), (1,0,0), (0,0,1) multiplies to (-2,1,3), which then goes with GetOrigin
        // to PointMath2.Add.
        return PointMath2.Add(MultiplyMatrix(point, provider.GetMatrix()), provider.GetOrigin());
    }

    private global::ZenviNor.Primitives.Point3D MultiplyMatrix(global::ZenviNor.Primitives.Point3D point, double[,] matrix)
    {
        // Length of a two-dimensional array counts all elements, so anything but nine entries is
        // rejected; the product below uses row r as the coefficients of output component r.
        if (matrix.Length != 9)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-923464479), ResourceStrings2.GetString(-923464506));
        }

        return new global::ZenviNor.Primitives.Point3D(point.X * matrix[0, 0] + point.Y * matrix[0, 1] + point.Z * matrix[0, 2], point.X * matrix[1, 0] + point.Y * matrix[1, 1] + point.Z * matrix[1, 2], point.X * matrix[2, 0] + point.Y * matrix[2, 1] + point.Z * matrix[2, 2]);
    }

    private sealed class ScaleContext
    {
        public IWeighted scale;
        internal global::ZenviNor.Primitives.Point3D Scale(global::ZenviNor.Primitives.Point3D point, IMeasurable measurable)
        {
            return PointMath2.Rotate(point, scale.GetWeight());
        }
    }

    private sealed class OffsetContext
    {
        public IPoint3DProvider provider;
        internal global::ZenviNor.Primitives.Point3D Offset(global::ZenviNor.Primitives.Point3D point, IMeasurable measurable)
        {
            return PointMath2.Add(point, provider.GetPosition3D());
        }
    }

    private sealed class RotationContext
    {
        public IScalarValue3 rotation;
        internal global::ZenviNor.Primitives.Point3D Rotate(global::ZenviNor.Primitives.Point3D point, IMeasurable measurable)
        {
            double value = rotation.GetValue();
            return PointMath2.Scale(point, value, rotation.GetValue(), 1d);
        }
    }

    [global::System.Serializable]
    private sealed class TransformCache
    {
        public static readonly DrawableTransformer.TransformCache Instance = new DrawableTransformer.TransformCache();
        public static DrawableTransformer.PointTransform CachedTransform;
    }

    /// <summary>
    /// Every transform step has this shape: a point in, a new point out, plus an IMeasurable that
    /// the shown implementations receive but do not read.
    /// </summary>
    private delegate global::ZenviNor.Primitives.Point3D PointTransform(global::ZenviNor.Primitives.Point3D point, IMeasurable measurable);
}

/// <summary>
/// Each call returns a new IFC2X3 entity instance; nothing is shared between calls.
/// </summary>
internal sealed class AirToAirHeatRecoveryFactory : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAirToAirHeatRecoveryType2X3();
    }
}

/// <summary>
/// Like the factory above, returns a new entity on every call.
/// </summary>
internal sealed class StructuralLoadPlanarForceFactory2 : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStructuralLoadPlanarForce2X3();
    }
}

/// <summary>
/// Like the factories above, returns a new entity on every call.
/// </summary>
internal sealed class CostValueFactory2 : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new global::ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCostValue2X3();
    }
}

/// <summary>
/// Packs eight bit fields into one 32-bit flags word beside an identifier and two doubles: kind
/// bits 0-5, level 6-11, layer 12-17, weight 18-23, style 24-25, visibility 26-27, locked bit 28,
/// reserved 29-31.
/// </summary>
internal struct ObjectHeader3
{
    private uint flags;
    public uint Identifier;
    public double StartValue;
    public double EndValue;
    public uint GetKind()
    {
        return flags & 63u;
    }

    public void SetKind(uint value)
    {
        // Each setter clears its field with an inverted mask (written as a 64-bit constant, then
        // cut back to 32 bits) and ORs in the shifted value masked to the field width, so excess
        // bits are dropped. Example: SetKind(70) stores 70 & 63 = 6.
        flags = (uint)(flags & 18446744073709551552ul | value & 63u);
    }

    public uint GetLevel()
    {
        return (flags & 4032u) >> 6;
    }

    public void SetLevel(uint value)
    {
        // Example: SetLevel(5) puts 5 << 6 = 320 in bits 6-11 and GetLevel returns 5; SetLevel(65)
        // keeps only 1, since 4160 & 4032 = 64.
        flags = (uint)(flags & 18446744073709547583ul | value << 6 & 4032u);
    }

    public uint GetLayer()
    {
        return (flags & 258048u) >> 12;
    }

    public void SetLayer(uint value)
    {
        flags = (uint)(flags & 18446744073709293567ul | value << 12 & 258048u);
    }

    public uint GetWeight()
    {
        return (flags & 16515072u) >> 18;
    }

    public void SetWeight(uint value)
    {
        flags = (uint)(flags & 18446744073693036543ul | value << 18 & 16515072u);
    }

    public uint GetStyle()
    {
        return (flags & 50331648u) >> 24;
    }

    public void SetStyle(uint value)
    {
        // Style and visibility are two bits wide, so only 0 to 3 survive; SetStyle(5) stores 1.
        flags = (uint)(flags & 18446744073659219967ul | value << 24 & 50331648u);
    }

    public uint GetVisibility()
    {
        return (flags & 201326592u) >> 26;
    }

    public void SetVisibility(uint value)
    {
        flags = (uint)(flags & 18446744073508225023ul | value << 26 & 201326592u);
    }

    public uint GetLocked()
    {
        return (flags & 268435456u) >> 28;
    }

    public void SetLocked(uint value)
    {
        // Locked is a single bit: any even value clears it and any odd value sets it.
        flags = (uint)(flags & 18446744073441116159ul | value << 28 & 268435456u);
    }

    public uint GetReserved()
    {
        // The mask cast to uint keeps bits 29-31, giving a result from 0 to 7.
        return (uint)(flags & 18446744073172680704ul) >> 29;
    }

    public void SetReserved(uint value)
    {
        // Shifting a uint left by 29 keeps only the three low bits of value, and 536870911
        // preserves bits 0-28 of the current flags.
        flags = (uint)(flags & 536870911u | value << 29 & 18446744073172680704ul);
    }

    public ObjectHeader3 Read(global::System.IO.BinaryReader reader)
    {
        // Fields are read in declaration order: two little-endian uint32 values then two doubles,
        // 24 bytes in all. The variable the method is called on is filled, and a copy of it is
        // returned because this is a struct.
        flags = reader.ReadUInt32();
        Identifier = reader.ReadUInt32();
        StartValue = reader.ReadDouble();
        EndValue = reader.ReadDouble();
        return this;
    }
}

internal sealed class TypeNameHandler : AttributeResolver
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395151);
    }

    /// <summary>
    /// A fresh IndexListParser is created per call and handed back as the validator only when it
    /// accepts the name; otherwise validator stays null and the result is false.
    /// </summary>
    internal override bool TryResolve(string name, out NameValidator validator)
    {
        validator = null;
        IndexListParser parser = new IndexListParser();
        if (parser.IsValidName(name))
        {
            validator = parser;
            return true;
        }

        return false;
    }
}

internal sealed class EntryStreamSource : IStreamResolver
{
    private IPluginHost host;
    private EntryStream entryStream;
    private IStreamSource2 streamSource;
    /// <summary>
    /// One ArchiveEntry serves as both the EntryStream and the IStreamSource2, so AttachEntry and
    /// ResolveStreams install the same object on the host under different interfaces.
    /// </summary>
    internal EntryStreamSource(string name, IStreamStore store)
    {
        host = new NodeList2();
        ArchiveEntry entry = new ArchiveEntry(name, store);
        entryStream = entry;
        streamSource = entry;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public IPluginHost GetProperties()
    {
        return host;
    }

    /// <summary>
    /// Returns true when the host reports that it is not open after the entry becomes its handler.
    /// </summary>
    public bool AttachEntry()
    {
        host.SetHandler(entryStream);
        return !host.IsOpen();
    }

    /// <summary>
    /// Mutates and returns the dictionary passed in. A null stream from OpenStream throws before
    /// the dictionary is touched.
    /// </summary>
    public global::System.Collections.Generic.Dictionary<string, global::System.IO.Stream> ResolveStreams(global::System.Collections.Generic.Dictionary<string, global::System.IO.Stream> streams)
    {
        host.SetHandler(streamSource);
        global::System.IO.Stream stream = streamSource.OpenStream();
        if (stream == null)
        {
            throw new global::System.Exception(ResourceStrings2.GetString(-923398105));
        }

        string key = streamSource.GetName();
        // An existing stream under the same name is closed and disposed before being replaced, so
        // callers must not keep using a stream they put in under that key.
        if (streams.ContainsKey(key))
        {
            streams[key].Close();
            streams[key].Dispose();
        }

        streams[key] = stream;
        return streams;
    }
}

/// <summary>
/// Holds a DWF WHIP page header; ReadBody fills every field from the reader in a fixed sequence,
/// and the protected setters let only this class and subclasses write what callers can read.
/// </summary>
internal sealed class DwfWhipPageHeader : global::ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
{
    private int rotation;
    private global::ZenviNor.ImageOptions.UnitType units;
    private double scaleX;
    private double scaleY;
    private global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint origin;
    private global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint extent;
    private TransformMatrix3 layout;
    private bool isFlipped;
    public int GetRotation()
    {
        return rotation;
    }

    protected void SetRotation(int value)
    {
        rotation = value;
    }

    public global::ZenviNor.ImageOptions.UnitType GetUnits()
    {
        return units;
    }

    protected void SetUnits(global::ZenviNor.ImageOptions.UnitType value)
    {
        units = value;
    }

    public double GetScaleX()
    {
        return scaleX;
    }

    protected void SetScaleX(double value)
    {
        scaleX = value;
    }

    public double GetScaleY()
    {
        return scaleY;
    }

    protected void SetScaleY(double value)
    {
        scaleY = value;
    }

    public global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint GetOrigin()
    {
        return origin;
    }

    protected void SetOrigin(global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint value)
    {
        origin = value;
    }

    public global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint GetExtent()
    {
        return extent;
    }

    protected void SetExtent(global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint value)
    {
        extent = value;
    }

    public TransformMatrix3 GetLayout()
    {
        return layout;
    }

    protected void SetLayout(TransformMatrix3 value)
    {
        layout = value;
    }

    public bool GetIsFlipped()
    {
        return isFlipped;
    }

    protected void SetIsFlipped(bool value)
    {
        isFlipped = value;
    }

    internal override void ReadBody(WhipReader whipReader, IWhipDataReader reader)
    {
        base.ReadBody(whipReader, reader);
        reader.SkipWhitespace();
        global::ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString text = new global::ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString();
        text.Read(reader);
        SetIsFlipped(false);
        // The flag is reset first so a reused object does not keep an old true; only an exact
        // match with the resource string sets it.
        if (text.AsciiString == ResourceStrings2.GetString(-923391462))
        {
            SetIsFlipped(true);
        }

        SetRotation(reader.ReadId());
        // Rounds to a multiple of 90 by adding 0.5 and truncating toward zero: 100 gives 1.61 and
        // so 90, 135 gives 2.0 and so 180, but -100 gives -0.61 and so 0.
        SetRotation((int)(GetRotation() / 90d + 0.5) * 90);
        text.Read(reader);
        // The same DwfString is read a second time; the comparison ignores case through ToLower,
        // and any other text falls back to Inch.
        if (text.AsciiString.ToLower() == ResourceStrings2.GetString(-923276928))
        {
            SetUnits(global::ZenviNor.ImageOptions.UnitType.Millimeter);
        }
        else
        {
            SetUnits(global::ZenviNor.ImageOptions.UnitType.Inch);
        }

        SetScaleX(reader.ReadDouble());
        SetScaleY(reader.ReadDouble());
        SetOrigin(new global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint());
        // Coordinates are written through the getter, which works because Cad2DPoint is a
        // reference type; the stream order is scale X, scale Y, origin X and Y, extent X and Y,
        // then the matrix.
        GetOrigin().X = reader.ReadDouble();
        GetOrigin().Y = reader.ReadDouble();
        SetExtent(new global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint());
        GetExtent().X = reader.ReadDouble();
        GetExtent().Y = reader.ReadDouble();
        MatrixParser matrix = new MatrixParser();
        matrix.ParseMatrix(reader);
        SetLayout(matrix);
        whipReader.WriteTo(reader);
        // Set last, once every field has been read.
        IsMaterialized = true;
    }
}

internal sealed partial class CharCodeSerializer : PixelProfile
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override BoundedDrawable2 CreateContext()
    {
        // The context is a ReaderWrapper around a new CharCodeSerializer constructed from this
        // instance.
        return new ReaderWrapper(new CharCodeSerializer(this));
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        // The kind byte is the character code of 'w', 119; MeshDataHolder below uses 'a', 97.
        return global::System.Convert.ToByte('w');
    }
}

/// <summary>
/// Plain storage: nothing ties count to the length of coordinates or limits mode, so callers must
/// keep them consistent.
/// </summary>
internal sealed class MeshDataHolder : StyledElement
{
    private float[] coordinates;
    private int count;
    private byte mode;
    internal float[] GetCoordinates()
    {
        return coordinates;
    }

    internal void SetCoordinates(float[] value)
    {
        coordinates = value;
    }

    internal int GetCount()
    {
        return count;
    }

    internal void SetCount(int value)
    {
        count = value;
    }

    internal byte GetMode()
    {
        return mode;
    }

    internal void SetMode(byte value)
    {
        mode = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return global::System.Convert.ToByte('a');
    }
}

internal sealed class NamedItemCache : INamedItemLookup
{
    private RuleFactory ruleFactory;
    /// <summary>
    /// Keys are lowercased names or the source reported by each created item; entries are never
    /// removed.
    /// </summary>
    private global::System.Collections.Generic.Dictionary<string, EscapedTextDecoder> items = new global::System.Collections.Generic.Dictionary<string, EscapedTextDecoder>();
    public NamedItemCache(RuleFactory ruleFactory)
    {
        this.ruleFactory = ruleFactory;
    }

    public EscapedTextDecoder this[string name]
    {
        get
        {
            // A null or empty name is replaced by a default name from the resource table before
            // lowercasing.
            if (string.IsNullOrEmpty(name))
            {
                name = ResourceStrings2.GetString(-923517607);
            }

            // ToLower uses the current culture, so lookups ignore case under that culture's rules.
            name = name.ToLower();
            if (items.ContainsKey(name))
            {
                return items[name];
            }

            EscapedTextDecoder item = ruleFactory.CreateRule(name);
            // The new item is stored under its own GetSource value, which may differ from the
            // requested name. If that key already exists the existing item wins and the new one is
            // dropped without SetNodes; a name mapping to a different source misses the first
            // check every time and calls CreateRule again.
            if (items.ContainsKey(item.GetSource()))
            {
                return items[item.GetSource()];
            }

            // SetNodes links the new item back to this cache before later lookups can return it.
            item.SetNodes(this);
            items.Add(item.GetSource(), item);
            return item;
        }
    }
}
