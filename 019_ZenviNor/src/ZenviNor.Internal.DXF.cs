/// <summary>
/// Converts multiline styles, raster variables, 2D polyline vertices and arcs between binary object
/// fields and in-memory CAD objects. Each handler's read path (ReadBody or HasExtendedData) fills
/// its wrapped object field by field in a fixed order, and its write path (Process or HasExtraData)
/// sends values back through `reader`. The two object handlers finish ReadBody with ReadTail, which
/// collects handle references until 24 bytes before the stream's end. ReadExtraData later resolves
/// those references against all readers to set a soft owner, and ReadCommonData registers the
/// object in the document. For multiline styles, ReadCommonData also turns element line-type
/// indices into names and records the index each name came from, which WriteElements needs when the
/// object is written back.
/// </summary>
internal class MLineStyleObjectHandler : DwgObjectReader
{
    /// <summary>
    /// The style object given to the constructor and also passed to the base class; ReadBody fills
    /// it and Process reads it back.
    /// </summary>
    protected ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject MLineStyle;

    /// <summary>
    /// Handle references gathered by ReadTail; ReadExtraData resolves them and WriteFields writes
    /// them back unchanged and in the same order.
    /// </summary>
    protected System.Collections.Generic.List<HandleEntry> Entries;
    
    /// <summary>
    /// Maps each resolved line-type name to the raw index it came from, so WriteElements can
    /// restore that index. If several out-of-range indices all become the empty string, the last
    /// one seen wins.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, short> lineTypeIndices = new System.Collections.Generic.Dictionary<string, short>();
    
    public MLineStyleObjectHandler(ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject style, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document)
            : base(style, objectType, document)
    {
        this.MLineStyle = style;
        this.Entries = new System.Collections.Generic.List<HandleEntry>();
    }
    
    public ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject GetMLineStyle()
    {
        return this.MLineStyle;
    }
    
    public override void ReadBody()
    {
        // The handle is stored as text using a format string taken from the resource table; soft
        // owners below are formatted the same way.
        long handle = this.GetHandle2();
        this.GetMLineStyle().ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.GetMLineStyle().XdataContainer);
        this.ReadPreamble();
        this.GetMLineStyle().Numreactors = this.ReadInt();
        this.ReadXDictionaryFlag();
        this.GetHelpReader().HasExtendedData();
        this.GetMLineStyle().StyleName = this.ReadText();
        this.GetMLineStyle().StyleDescription = this.ReadText();
        // The stored flag bits are in a different layout from the object's flags, so they go
        // through DecodeFlags.
        this.GetMLineStyle().Flags = this.DecodeFlags(this.ReadShort());
        this.GetMLineStyle().FillColor = this.ReadColorIndex();
        // Angles are stored in radians but kept in degrees on the object; Process converts them
        // back.
        this.GetMLineStyle().StartAngle = AngleConverter.RadiansToDegrees(this.ReadDoubleField());
        this.GetMLineStyle().EndAngle = AngleConverter.RadiansToDegrees(this.ReadDoubleField());
        // Elements must be read before ReadTail, because ReadTail takes all remaining data up to
        // the reserved end as handle references.
        this.ReadElements();
        this.ReadTail();
    }
    
    public override void Process(BitWriter5 writer)
    {
        this.reader.WriteXData(this.GetMLineStyle().XdataContainer);
        this.WritePreamble();
        // The reactor count is always written as zero, whatever Numreactors holds.
        this.reader.WriteInteger(0);
        this.WriteTail();
        this.GetHelpWriter().WriteXDictionaryFlag(false);
        this.WriteText(this.GetMLineStyle().StyleName);
        this.WriteText(this.GetMLineStyle().StyleDescription);
        this.reader.WriteSmallInt(this.EncodeFlags(this.GetMLineStyle().Flags));
        // A null fill color or angle is written as 0.
        this.reader.WriteColor(this.GetMLineStyle().FillColor ?? 0);
        this.reader.WriteDouble(AngleConverter.DegreesToRadians(this.GetMLineStyle().StartAngle ?? 0.0));
        this.reader.WriteDouble(AngleConverter.DegreesToRadians(this.GetMLineStyle().EndAngle ?? 0.0));
        // Named line types are turned back into indices using the map filled by ReadCommonData, so
        // that step has to run before this one.
        this.WriteElements();
        this.WriteFields(writer);
    }
    
    public override void ReadExtraData(EntityCollection objects)
    {
        foreach (HandleEntry entry in this.Entries)
        {
            // Only entries with code 4 are considered. If more than one resolves, the last one
            // found sets SoftOwner.
            if (entry.GetCode() != 4)
            {
                continue;
            }
            
            // A handle that matches no reader is skipped and leaves SoftOwner as it was.
            DwgObjectReader owner = objects.FindByHandle(entry.GetHandle());
            
            if (owner != null)
            {
                this.MLineStyle.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }
    
    public override void ReadCommonData(CadDocument2 document)
    {
        // The style is registered before the null check, so it is added to the document even when
        // there are no line-type names.
        document.GetObjectTable().Add(this.MLineStyle);
        
        System.Collections.Generic.List<string> lineTypeNames = document.GetLineTypes().LineTypeNames;
        
        // Without names the elements keep their numeric index text and the map stays empty, so
        // WriteElements parses that text directly.
        if (lineTypeNames == null)
        {
            return;
        }
        
        ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement element;
        foreach (ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement current in this.MLineStyle.MLineStyleElements)
        {
            element = current;
            // The text is the decimal short written by ReadElements; Convert.ToInt16 throws if it
            // is not numeric or does not fit a short.
            int index = System.Convert.ToInt16(element.ElementLinetype);
            
            // 32767 and 32766 are the reserved codes for ByLayer and ByBlock; for example "32767"
            // becomes ByLayerName and the map records 32767 for that name.
            if (index == 32767)
            {
                element.ElementLinetype = ZenviNor.FileFormats.Cad.CadLineTypesDictionary.ByLayerName;
            }
            else if (index == 32766)
            {
                element.ElementLinetype = ZenviNor.FileFormats.Cad.CadLineTypesDictionary.ByBlockName;
            }
            else if (index < 0 || index >= lineTypeNames.Count)
            {
                element.ElementLinetype = string.Empty;
            }
            else
            {
                element.ElementLinetype = lineTypeNames[index];
            }
            
            // Records the original index so that writing the style back reproduces exactly what
            // was read.
            this.lineTypeIndices[element.ElementLinetype] = (short)index;
        }
    }
    
    internal override string ReadText()
    {
        return this.ReadLabel();
    }
    
    internal override void WriteText(string text)
    {
        this.WriteLabel(text);
    }
    
    protected virtual int ReadNumReactors()
    {
        return this.ReadInt();
    }
    
    protected virtual void WriteCount(int count)
    {
        this.reader.WriteInteger(count);
    }
    
    /// <summary>
    /// These hooks do nothing in the base class. ExtendedMLineStyleObjectHandler overrides the
    /// preamble pair.
    /// </summary>
    protected virtual void ReadPreamble() {}
    
    protected virtual void WritePreamble() {}
    
    protected virtual void ReadXDictionaryFlag() {}
    
    protected virtual void WriteTail() {}
    
    /// <summary>
    /// Swaps bits 1 and 2, 32 and 64, and 512 and 1024, and keeps 16 and 256 as they are; any other
    /// bit is dropped. Example: 33 (32+1) becomes 64+2 = 66.
    /// </summary>
    private short DecodeFlags(short flags)
    {
        int result = 0;
        
        if ((flags & 1) == 1)
        {
            result |= 2;
        }
        
        if ((flags & 2) == 2)
        {
            result |= 1;
        }
        
        if ((flags & 16) == 16)
        {
            result |= 16;
        }
        
        if ((flags & 32) == 32)
        {
            result |= 64;
        }
        
        if ((flags & 64) == 64)
        {
            result |= 32;
        }
        
        if ((flags & 256) == 256)
        {
            result |= 256;
        }
        
        if ((flags & 512) == 512)
        {
            result |= 1024;
        }
        
        if ((flags & 1024) == 1024)
        {
            result |= 512;
        }
        
        return (short)result;
    }
    
    /// <summary>
    /// Uses the same pairwise swap as DecodeFlags, so it reverses it for every bit that is kept.
    /// Example: 66 (64+2) becomes 32+1 = 33.
    /// </summary>
    private short EncodeFlags(short flags)
    {
        int result = 0;
        
        if ((flags & 1) == 1)
        {
            result |= 2;
        }
        
        if ((flags & 2) == 2)
        {
            result |= 1;
        }
        
        if ((flags & 16) == 16)
        {
            result |= 16;
        }
        
        if ((flags & 32) == 32)
        {
            result |= 64;
        }
        
        if ((flags & 64) == 64)
        {
            result |= 32;
        }
        
        if ((flags & 256) == 256)
        {
            result |= 256;
        }
        
        if ((flags & 512) == 512)
        {
            result |= 1024;
        }
        
        if ((flags & 1024) == 1024)
        {
            result |= 512;
        }
        
        return (short)result;
    }
    
    protected virtual void ReadElements()
    {
        // The element count is a single byte value. Each element's line type is kept as the
        // decimal text of its raw short until ReadCommonData resolves it.
        short count = this.ReadByteValue();
        
        for (short i = 0; i < count; i++)
        {
            ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement element = new ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement();
            element.ElementOffset = this.ReadDoubleField();
            element.ElementColor = this.ReadColorIndex();
            element.ElementLinetype = this.ReadShort().ToString();
            this.MLineStyle.MLineStyleElements.Add(element);
        }
        
        // The count is taken from the whole list, including any elements that were already in it
        // before reading.
        this.MLineStyle.ElementsNumber = (short)this.MLineStyle.MLineStyleElements.Count;
    }
    
    protected virtual void WriteElements()
    {
        this.reader.WriteByte((byte)this.MLineStyle.MLineStyleElements.Count);
        ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement element = null;
        foreach (ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleElement current in this.MLineStyle.MLineStyleElements)
        {
            element = current;
            this.reader.WriteDouble(element.ElementOffset);
            this.reader.WriteColor(element.ElementColor);
            // A name resolved by ReadCommonData is written back as its stored index; any other
            // line type must still be numeric text here, or short.Parse throws.
            short index;
            if (!this.lineTypeIndices.TryGetValue(element.ElementLinetype, out index))
            {
                index = short.Parse(element.ElementLinetype);
            }
            
            this.reader.WriteSmallInt(index);
        }
    }
    
    protected override void ReadTail()
    {
        // Reading stops while 24 bytes remain; for example, with a stream length of 100,
        // references are read only while the position is below 76.
        int reserved = 24;
        
        while (this.GetPosition() < this.GetStream().GetLength() - reserved)
        {
            this.Entries.Add(this.ReadObjectRef());
        }
    }
    
    protected override void WriteFields(BitWriter5 writer)
    {
        HandleEntry entry = null;
        foreach (HandleEntry current in this.Entries)
        {
            entry = current;
            this.reader.WriteHandleReference(entry);
        }
    }
}
/// <summary>
/// Reads raster-variables objects. ReadBody reads the common header and then the class version,
/// display flags, image quality and units code in that order. ReadExtraData turns the collected
/// handles into a soft owner, and ReadCommonData adds the object to the document's object table.
/// </summary>
internal class DictionaryObjectHandler : DwgObjectReader
{
    private readonly CadRasterVariablesObject rasterVariables;

    /// <summary>
    /// Handle references read by ReadTail. Unlike the multiline-style handler, every entry is
    /// resolved, with no code filter.
    /// </summary>
    private System.Collections.Generic.List<HandleEntry> handles;
    
    public DictionaryObjectHandler(CadRasterVariablesObject variables, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document)
            : base(variables, objectType, document)
    {
        this.rasterVariables = variables;
        this.SetHandles(new System.Collections.Generic.List<HandleEntry>());
    }
    
    public override void ReadBody()
    {
        long handle = this.GetHandle2();
        this.rasterVariables.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.rasterVariables.XdataContainer);
        this.GetHelpReader().GetRevision();
        this.rasterVariables.Numreactors = this.ReadInt();
        this.GetHelpReader().ReadXDictionaryFlag();
        this.GetHelpReader().HasExtendedData();
        this.rasterVariables.ClassVersion = this.ReadInt();
        this.rasterVariables.DisplayFlags = this.ReadShort();
        this.rasterVariables.ImageQuality = this.ReadShort();
        this.rasterVariables.UnitsCode = this.ReadShort();
        this.ReadTail();
    }
    
    public override void ReadExtraData(EntityCollection objects)
    {
        HandleEntry entry = null;
        foreach (HandleEntry current in this.GetHandles())
        {
            entry = current;
            // Each handle is resolved relative to this object through ComputeRelativeHandle, not
            // used as it stands.
            long handle = this.ComputeRelativeHandle(entry);
            DwgObjectReader owner = objects.FindByHandle(handle);
            
            if (owner == null)
            {
                continue;
            }
            
            // SoftOwner is assigned only while IsSoftOwnerSet is false, so an owner that is
            // already set is not replaced.
            if (!this.rasterVariables.IsSoftOwnerSet)
            {
                this.rasterVariables.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }
    
    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(this.rasterVariables);
    }
    
    private System.Collections.Generic.List<HandleEntry> GetHandles()
    {
        return this.handles;
    }
    
    private void SetHandles(System.Collections.Generic.List<HandleEntry> value)
    {
        this.handles = value;
    }
    
    protected override void ReadTail()
    {
        // Uses the same 24-byte reserve at the end of the stream as the multiline-style handler.
        while (this.GetPosition() < this.GetStream().GetLength() - 24L)
        {
            this.GetHandles().Add(this.ReadObjectRef());
        }
    }
}
/// <summary>
/// Reads the extension-dictionary flag as one bit from the owner, and always reports paper space.
/// </summary>
internal class ProxyCheckHandler : ByteFieldReader
{
    public override bool ReadXDictionaryFlag()
    {
        return this.GetOwner().ReadBit();
    }
    
    public override bool IsPaperSpace()
    {
        return true;
    }
}
/// <summary>
/// Closing the 3D face writes the entity body.
/// </summary>
internal sealed class Face3DHandler : SolidEntityWriter
{
    public override void Close()
    {
        this.WriteEntityBody();
    }
}
/// <summary>
/// Reads a single 3D point. After the base reset, three doubles are read into the current point in
/// X, Y, Z order, and SetPoint can replace the point object that those reads fill.
/// </summary>
internal sealed class Point3DHandler : Point3DListReader
{
    private ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint point;
    
    public Point3DHandler(byte[] data)
            : base(data)
    {
        this.SetOwner(RecordKind2.NOT_USED_1007);
        this.point = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
    }
    
    public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint GetPoint()
    {
        return this.point;
    }
    
    public void SetPoint(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint value)
    {
        this.point = value;
    }
    
    public override void Reset()
    {
        base.Reset();
        this.point.X = this.ReadDouble();
        this.point.Y = this.ReadDouble();
        this.point.Z = this.ReadDouble();
    }
}
/// <summary>
/// Reads and writes 2D polyline vertices. HasExtendedData reads the flags byte, location, widths,
/// bulge, an optional curve-fit part and the tangent direction, and HasExtraData writes them in the
/// same order. The width fields use a shared form: one negative value means the start and end
/// widths are equal. Subclasses can fill in the curve-fit hooks, and ReadPolylineBase attaches the
/// vertex to its parent polyline.
/// </summary>
internal class PolylineVertexHandler : CadEntityHandler2
{
    private ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex vertex;
    
    public PolylineVertexHandler(ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex vertex, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document)
            : base(vertex, objectType, document)
    {
        this.SetVertex(vertex);
    }
    
    protected ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex GetVertex()
    {
        return this.vertex;
    }
    
    protected void SetVertex(ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex value)
    {
        this.vertex = value;
    }
    
    public override bool HasExtendedData()
    {
        this.GetVertex().Flags = this.ReadByteValue();
        // Only X and Y of the read point are kept; Z is discarded.
        ScalarValue2 location = this.Read3DPoint();
        
        this.GetVertex().LocationPoint.X = location.GetX();
        this.GetVertex().LocationPoint.Y = location.GetY();
        
        double width = this.ReadDoubleField();
        
        // A negative first width stands for equal start and end widths, with no second value; for
        // example -2.5 sets both to 2.5.
        if (width >= 0)
        {
            this.GetVertex().StartingWidth = width;
            this.GetVertex().EndingWidth = this.ReadDoubleField();
        }
        else
        {
            this.GetVertex().StartingWidth = System.Math.Abs(width);
            this.GetVertex().EndingWidth = System.Math.Abs(width);
        }
        
        this.GetVertex().Bugle = this.ReadDoubleField();
        // The curve-fit hook sits between the bulge and the tangent direction, and it reads
        // nothing in this class.
        this.ReadCurveFit();
        this.GetVertex().CurveFitTangentDirection = this.ReadDoubleField();
        return true;
    }
    
    protected override bool HasExtraData(BitWriter5 writer)
    {
        this.reader.WriteByte((byte)this.GetVertex().Flags.GetValueOrDefault());
        this.reader.WritePoint3D(this.GetVertex().LocationPoint);
        
        // Mirrors the reader: equal positive widths such as 2.5 and 2.5 are written as a single
        // -2.5. Zero widths are not greater than 0, so they are written as two values, which the
        // reader accepts because 0 counts as non-negative.
        if (this.GetVertex().StartingWidth > 0.0 && this.GetVertex().StartingWidth == this.GetVertex().EndingWidth)
        {
            double sharedWidth = -this.GetVertex().StartingWidth;
            this.reader.WriteDouble(sharedWidth);
        }
        else
        {
            double startWidth = this.GetVertex().StartingWidth;
            this.reader.WriteDouble(startWidth);
            this.reader.WriteDouble(this.GetVertex().EndingWidth);
        }
        
        this.reader.WriteDouble(this.GetVertex().Bugle);
        this.WriteCurveFit();
        this.reader.WriteDouble(this.GetVertex().CurveFitTangentDirection ?? 0.0);
        return true;
    }
    
    public override void ReadPolylineBase(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolylineBase polyline)
    {
        polyline.ChildObjects.Add(this.GetVertex());
        // After the vertex is added to the polyline's children, this handler is disabled.
        this.SetEnabled(false);
    }
    
    internal override string ReadText()
    {
        return this.ReadLabel();
    }
    
    internal override void WriteText(string text)
    {
        this.WriteLabel(text);
    }
    
    protected virtual void ReadCurveFit() {}
    
    protected virtual void WriteCurveFit() {}
    
    /// <summary>
    /// Keeps the vertex field in step when the base class assigns a new entity; the cast throws if
    /// the entity is not a 2D vertex.
    /// </summary>
    protected override void OnEntityAssigned(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity)
    {
        this.SetVertex((ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex)entity);
    }
}
/// <summary>
/// Reads and writes arcs. The circle fields are handled first by the base class, and then the start
/// and end angles follow, stored in radians and kept in degrees.
/// </summary>
internal class ArcEntityHandler2 : CircleEntityConverter
{
    private ZenviNor.FileFormats.Cad.CadObjects.CadArc arc;
    
    public ArcEntityHandler2(ZenviNor.FileFormats.Cad.CadObjects.CadArc arc, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document)
            : base(arc, objectType, document)
    {
        this.arc = arc;
    }
    
    protected ZenviNor.FileFormats.Cad.CadObjects.CadArc GetArc()
    {
        return this.arc;
    }
    
    protected override void OnEntityAssigned(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity)
    {
        // The base class updates its own entity before the arc field is replaced, so both stay in
        // step.
        base.OnEntityAssigned(entity);
        this.arc = (ZenviNor.FileFormats.Cad.CadObjects.CadArc)entity;
    }
    
    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        this.arc.StartAngle = AngleConverter.RadiansToDegrees(this.ReadDoubleField());
        this.arc.EndAngle = AngleConverter.RadiansToDegrees(this.ReadDoubleField());
        return true;
    }
    
    protected override bool HasExtraData(BitWriter5 writer)
    {
        base.HasExtraData(writer);
        this.reader.WriteDouble(AngleConverter.DegreesToRadians(this.arc.StartAngle));
        this.reader.WriteDouble(AngleConverter.DegreesToRadians(this.arc.EndAngle));
        return true;
    }
}
/// <summary>
/// Multiline-style variant whose preamble reads a count and discards it, and which writes a 64-bit
/// zero in its place.
/// </summary>
internal sealed class ExtendedMLineStyleObjectHandler : MLineStyleObjectHandler
{
    public ExtendedMLineStyleObjectHandler(ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject style, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document)
            : base(style, objectType, document)
    {
    }
    
    protected override void ReadPreamble()
    {
        this.ReadCount();
    }
    
    protected override void WritePreamble()
    {
        this.reader.WriteInt64(0);
    }
}
