/*
 * Models a leader entity: a list of vertices with style, flag, arrowhead, text size, color and
 * line type values and four direction points, written out as DXF group codes. The constructor
 * creates each scalar as a typed attribute entry tied to its group code, and each direction as a
 * point bound to a code triple. The accessors read and write the values of those entries.
 * WriteEntityData writes the base entity fields, then the leader codes in a fixed order, then the
 * extended data.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class DefaultHandler3 : CadEntity5
{
    /// <summary>
    /// Holds the vertex positions, each written as one 10/20/30 triple. The list starts empty, and
    /// SetVertices replaces the whole list.
    /// </summary>
    private System.Collections.Generic.List<CadPoint> _vertexList;
    /// <summary>
    /// The direction fields are bound to code triples that do not match their names:
    /// _horizontalDirection uses 210/220/230, _offsetFromBaseToInsertPoint uses 211/221/231,
    /// _offsetFromBaseToAnnotationPoint uses 212/222/232 and _normal uses 213/223/233. The public
    /// accessors match these codes, not the field names.
    /// </summary>
    private CadPoint _horizontalDirection;
    private CadPoint _offsetFromBaseToInsertPoint;
    private CadPoint _normal;
    private CadPoint _offsetFromBaseToAnnotationPoint;

    public DefaultHandler3()
        : base()
    {
        SetEntityType(CadConsts.CadEntityTypeName.LEADER);
        LayerName = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad003, this, StringTable.GetString(1522674142));
        // Unlike the other entries, Style and Weight are created without passing this instance.
        // Each is registered instead by the explicit AddEntity call that follows it. Weight is
        // also built directly with AttributeDataKind.None and 3 rather than through the factory.
        Style = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071, AttributeDataKind.Default);
        AddEntity(StringTable.GetString(1522674142), Style);
        Flags2 = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad072, this, StringTable.GetString(1522674142));
        Weight = new CadShortEntry(CadEntityAttribute.Cad073, AttributeDataKind.None, 3);
        AddEntity(StringTable.GetString(1522674142), Weight);
        PathType = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad074, this, StringTable.GetString(1522674142));
        ArrowheadType = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad075, this, StringTable.GetString(1522674142));
        // Text height and width are double entries under codes 40 and 41.
        TextHeight2 = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad040, this, StringTable.GetString(1522674142));
        TextWidth = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad041, this, StringTable.GetString(1522674142));
        Color2 = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad076, this, StringTable.GetString(1522674142));
        LineType = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad077, this, StringTable.GetString(1522674142));
        ReferenceHandle = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad340, this, StringTable.GetString(1522674142));
        _vertexList = new System.Collections.Generic.List<CadPoint>();
        // Each point is given its X, Y and Z group codes and is then attached to this entity with
        // SaveTo, using the same key as the attribute entries.
        _horizontalDirection = new CadPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230);
        _horizontalDirection.SaveTo(StringTable.GetString(1522674142), this);
        _offsetFromBaseToInsertPoint = new CadPoint(CadEntityAttribute.Cad211, CadEntityAttribute.Cad221, CadEntityAttribute.Cad231);
        _offsetFromBaseToInsertPoint.SaveTo(StringTable.GetString(1522674142), this);
        _offsetFromBaseToAnnotationPoint = new CadPoint(CadEntityAttribute.Cad212, CadEntityAttribute.Cad222, CadEntityAttribute.Cad232);
        _offsetFromBaseToAnnotationPoint.SaveTo(StringTable.GetString(1522674142), this);
        _normal = new CadPoint(CadEntityAttribute.Cad213, CadEntityAttribute.Cad223, CadEntityAttribute.Cad233);
        _normal.SaveTo(StringTable.GetString(1522674142), this);
        Lineweight = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad1062, this, StringTable.GetString(1522674142));
    }
    public CadPoint GetAnnotationDirection()
    {
        return _offsetFromBaseToAnnotationPoint;
    }
    /// <summary>
    /// Replaces the point object without calling SaveTo on it, unlike the constructor.
    /// </summary>
    public void SetAnnotationDirection(CadPoint points)
    {
        _offsetFromBaseToAnnotationPoint = points;
    }
    /// <summary>
    /// Returns the 211/221/231 point.
    /// </summary>
    public CadPoint GetHorizontalDirection()
    {
        return _offsetFromBaseToInsertPoint;
    }
    public void SetHorizontalDirection(CadPoint points)
    {
        _offsetFromBaseToInsertPoint = points;
    }
    public short GetLineType()
    {
        return LineType.GetValue52();
    }
    public void SetLineType(short lineType)
    {
        LineType.SetValue(lineType);
    }
    public string GetLayerName4()
    {
        // Returns the layer name only while its entry reports IsLocked. Otherwise it returns
        // StringDefaults.Empty, and that value is what WriteEntityData writes under code 3.
        if (LayerName.IsLocked())
        {
            return LayerName.GetValue52();
        }
        else
        {
            return StringDefaults.Empty;
        }
    }
    public void SetLayerName4(string layerName)
    {
        LayerName.SetValue(layerName);
    }
    public string GetReferenceHandle()
    {
        return ReferenceHandle.GetValue52();
    }
    public void SetReferenceHandle(string referenceHandle)
    {
        ReferenceHandle.SetValue(referenceHandle);
    }
    /// <summary>
    /// Returns the 210/220/230 point.
    /// </summary>
    public CadPoint GetExtrusionDirection()
    {
        return _horizontalDirection;
    }
    public void SetExtrusionDirection(CadPoint horizontalDirection)
    {
        _horizontalDirection = horizontalDirection;
    }
    /// <summary>
    /// Returns the 213/223/233 point.
    /// </summary>
    public CadPoint GetOffsetDirection()
    {
        return _normal;
    }
    public void SetOffsetDirection(CadPoint normal)
    {
        _normal = normal;
    }
    /// <summary>
    /// Unlike the other accessors, this returns the whole Style entry, which WriteEntityData passes
    /// unchanged to WriteAttribute. SetStyle swaps the entry without the AddEntity call that the
    /// constructor makes.
    /// </summary>
    public CadShortEntry GetStyle()
    {
        return Style;
    }
    public void SetStyle(CadShortEntry style)
    {
        Style = style;
    }
    public short GetFlags()
    {
        return Flags2.GetValue52();
    }
    public void SetFlags(short flags)
    {
        Flags2.SetValue(flags);
    }
    public short GetWeight3()
    {
        return Weight.GetValue52();
    }
    public void SetWeight(short weight)
    {
        Weight.SetValue(weight);
    }
    public short GetPathType()
    {
        return PathType.GetValue52();
    }
    public void SetPathType(short pathType)
    {
        PathType.SetValue(pathType);
    }
    public short GetArrowheadType()
    {
        return ArrowheadType.GetValue52();
    }
    public void SetArrowheadType(short arrowheadType)
    {
        ArrowheadType.SetValue(arrowheadType);
    }
    public double GetTextHeight()
    {
        return TextHeight2.GetValue52();
    }
    public void SetTextHeight(double textHeight)
    {
        TextHeight2.SetValue(textHeight);
    }
    public double GetTextWidth()
    {
        return TextWidth.GetValue52();
    }
    public void SetTextWidth(double textWidth)
    {
        TextWidth.SetValue(textWidth);
    }
    public short GetColor()
    {
        return Color2.GetValue52();
    }
    public void SetColor(short color)
    {
        Color2.SetValue(color);
    }
    /// <summary>
    /// returns the list of vertices
    /// </summary>
    /// <returns>the list of vertices </returns>
    public System.Collections.Generic.List<CadPoint> GetVertices()
    {
        return _vertexList;
    }
    /// <summary>
    /// returns the list of vertices
    /// </summary>
    /// <param name="vertexList">the list of vertices</param>
    public void SetVertices(System.Collections.Generic.List<CadPoint> vertexList)
    {
        _vertexList = vertexList;
    }
    public short GetLineweight()
    {
        return Lineweight.GetValue52();
    }
    public void SetLineweight(short lineweight)
    {
        Lineweight.SetValue(lineweight);
    }
    /// <summary>
    /// Reports the leader kind. AcceptPrimary below does the same for visitors by passing this
    /// instance to VisitEntity72.
    /// </summary>
    public override EntityKind GetRule()
    {
        return EntityKind.Leader;
    }

    internal override void AcceptPrimary(CadEntityVisitor creator)
    {
        creator.VisitEntity72(this);
    }
    //
    //  writes the concrete object to the cad file
    //
    internal override void WriteEntityData(CadDxfWriter documentLayers, StreamContainer outputData)
    {
        // The base entity fields go first. Then come the string pair, code 3 with the layer name,
        // codes 71 to 75, 40, 41 and 76, the vertices, codes 77 and 340, the four direction
        // triples, and finally the extended data.
        WriteEntity(documentLayers, outputData, string.Empty, false);

        documentLayers.WriteString(outputData, StringTable.GetString(1522881431), StringTable.GetString(1522674142), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Group codes written through WriteString are formatted with the invariant culture, so the
        // code text does not depend on the thread's culture. Code 3 is written even when
        // GetLayerName4 returned the empty default.
        documentLayers.WriteString(outputData, 3.ToString(System.Globalization.CultureInfo.InvariantCulture), GetLayerName4(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad071, GetStyle(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad072, GetFlags(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad073, GetWeight3(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad074, GetPathType(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad075, GetArrowheadType(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad040, GetTextHeight(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad041, GetTextWidth(), StringTable.GetString(1522674142));
        // Color goes straight through WriteString rather than WriteAttribute, so it is written
        // without the EntityTable and key that the neighbouring codes pass.
        documentLayers.WriteString(outputData, 76.ToString(System.Globalization.CultureInfo.InvariantCulture), GetColor(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Writes one 10/20/30 triple per vertex, in list order. An empty list writes no vertex
        // codes.
        foreach (CadPoint item in GetVertices())
        {
            documentLayers.WriteString(outputData, 10.ToString(System.Globalization.CultureInfo.InvariantCulture), item.GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            documentLayers.WriteString(outputData, 20.ToString(System.Globalization.CultureInfo.InvariantCulture), item.GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            documentLayers.WriteString(outputData, 30.ToString(System.Globalization.CultureInfo.InvariantCulture), item.GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad077, GetLineType(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad340, GetReferenceHandle(), StringTable.GetString(1522674142));
        // The direction triples are written as the 210, 211, 212 and 213 sets, each with X, Y and
        // Z in turn. The accessor names do not match the field names, but they do match these
        // codes.
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad210, GetExtrusionDirection().GetX(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad220, GetExtrusionDirection().GetY(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad230, GetExtrusionDirection().GetZ(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad211, GetHorizontalDirection().GetX(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad221, GetHorizontalDirection().GetY(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad231, GetHorizontalDirection().GetZ(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad212, GetAnnotationDirection().GetX(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad222, GetAnnotationDirection().GetY(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad232, GetAnnotationDirection().GetZ(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad213, GetOffsetDirection().GetX(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad223, GetOffsetDirection().GetY(), StringTable.GetString(1522674142));
        documentLayers.WriteAttribute(EntityTable, outputData, CadEntityAttribute.Cad233, GetOffsetDirection().GetZ(), StringTable.GetString(1522674142));
        documentLayers.WriteExtendedData(outputData, GetHeader());
    }
}
