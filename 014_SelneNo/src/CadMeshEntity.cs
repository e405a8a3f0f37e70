/*
 * Models a mesh entity and writes it out as DXF groups. The constructor builds its scalar
 * properties, mostly through the attribute factory, starts all six lists empty and sets the entity
 * type to MESH last. The accessors return and replace the stored objects by reference, with no
 * copying or checks. A caller that edits a returned list therefore changes what WriteEntityData
 * emits later. WriteEntityData walks every property and list in one fixed, interleaved order, and
 * GetRule and AcceptPrimary identify the object as a mesh to callers and visitors.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadMeshEntity : CadEntity5
{
    /// <summary>
    /// Each point is written as a group 10, 20, 30 triple for X, Y and Z, one triple per vertex in
    /// list order.
    /// </summary>
    private System.Collections.Generic.List<CadPoint> vertices;
    /// <summary>
    /// Written as one group 90 per entry, directly after the text style property.
    /// </summary>
    private System.Collections.Generic.List<int> faceSizes;
    /// <summary>
    /// Written as one group 90 per entry, directly after the plot style property; face sizes use
    /// the same code, so only their position tells the two lists apart.
    /// </summary>
    private System.Collections.Generic.List<int> edgeSizes;
    /// <summary>
    /// The six lists start empty, so a freshly built mesh writes only its scalar properties and its
    /// extended data.
    /// </summary>
    public CadMeshEntity() : base()
    {
        handle = (CadShortEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, (CadDocumentBase)this, StringTable.GetString(1522673872));
        ownerHandle = (CadShortEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad072, (CadDocumentBase)this, StringTable.GetString(1522673872));
        layerName = (CadInt32EntityProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, (CadDocumentBase)this, StringTable.GetString(1522673872));
        lineTypeName = new CadInt32EntityProperty(CadEntityAttribute.Cad092);
        vertices = new System.Collections.Generic.List<CadPoint>();
        textStyleName = (CadInt32EntityProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad093);
        faceSizes = new System.Collections.Generic.List<int>();
        plotStyleName = (CadInt32EntityProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad094);
        edgeSizes = new System.Collections.Generic.List<int>();
        materialName = (CadInt32EntityProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad095);
        points = new System.Collections.Generic.List<CadDoubleProperty>();
        colorName = (CadInt32EntityProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad090);
        subEntities = new System.Collections.Generic.List<CadInt32EntityProperty>();
        tagName = new CadInt32EntityProperty(CadEntityAttribute.Cad092);
        nestedEntities = new System.Collections.Generic.List<CadInt32EntityProperty>();
        this.SetEntityType(CadConsts.CadEntityTypeName.MESH);
    }

    public System.Collections.Generic.List<CadInt32EntityProperty> GetNestedEntities()
    {
        return nestedEntities;
    }

    /// <summary>
    /// Like every list setter here, this keeps the caller's list itself. A null list makes
    /// WriteEntityData throw NullReferenceException in its foreach, so pass an empty list to write
    /// nothing.
    /// </summary>
    public void SetNestedEntities(System.Collections.Generic.List<CadInt32EntityProperty> value)
    {
        nestedEntities = value;
    }

    public CadInt32EntityProperty GetTagName()
    {
        return tagName;
    }

    public void SetTagName(CadInt32EntityProperty value)
    {
        tagName = value;
    }

    public System.Collections.Generic.List<CadPoint> GetVertices()
    {
        return vertices;
    }

    public void SetVertices(System.Collections.Generic.List<CadPoint> value)
    {
        vertices = value;
    }

    public System.Collections.Generic.List<int> GetFaceSizes()
    {
        return faceSizes;
    }

    public void SetFaceSizes(System.Collections.Generic.List<int> value)
    {
        faceSizes = value;
    }

    public System.Collections.Generic.List<int> GetEdgeSizes()
    {
        return edgeSizes;
    }

    public void SetEdgeSizes(System.Collections.Generic.List<int> value)
    {
        edgeSizes = value;
    }

    public CadShortEntry GetHandle()
    {
        return handle;
    }

    public void SetHandle(CadShortEntry value)
    {
        handle = value;
    }

    public CadInt32EntityProperty GetLayerName5()
    {
        return layerName;
    }

    public void SetLayerName(CadInt32EntityProperty value)
    {
        layerName = value;
    }

    public CadInt32EntityProperty GetTextStyleName()
    {
        return textStyleName;
    }

    public void SetTextStyleName(CadInt32EntityProperty value)
    {
        textStyleName = value;
    }

    public CadShortEntry GetOwnerHandle()
    {
        return ownerHandle;
    }

    public void SetOwnerHandle(CadShortEntry value)
    {
        ownerHandle = value;
    }

    public CadInt32EntityProperty GetLineTypeName2()
    {
        return lineTypeName;
    }

    public void SetLineTypeName(CadInt32EntityProperty value)
    {
        lineTypeName = value;
    }

    public CadInt32EntityProperty GetPlotStyleName2()
    {
        return plotStyleName;
    }

    public void SetPlotStyleName(CadInt32EntityProperty value)
    {
        plotStyleName = value;
    }

    public CadInt32EntityProperty GetMaterialName2()
    {
        return materialName;
    }

    public void SetMaterialName(CadInt32EntityProperty value)
    {
        materialName = value;
    }

    public System.Collections.Generic.List<CadDoubleProperty> GetPoints()
    {
        return points;
    }

    public void SetPoints(System.Collections.Generic.List<CadDoubleProperty> value)
    {
        points = value;
    }

    public CadInt32EntityProperty GetColorName()
    {
        return colorName;
    }

    public void SetColorName(CadInt32EntityProperty value)
    {
        colorName = value;
    }

    public System.Collections.Generic.List<CadInt32EntityProperty> GetSubEntities()
    {
        return subEntities;
    }

    public void SetSubEntities(System.Collections.Generic.List<CadInt32EntityProperty> value)
    {
        subEntities = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override EntityKind GetRule()
    {
        return EntityKind.Mesh;
    }

    /// <summary>
    /// Double dispatch: the visitor receives this object through VisitEntity56.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity56(this);
    }

    /// <summary>
    /// The output order is fixed and carries meaning. It writes base entity data, then a header
    /// group, then four scalar properties, then each remaining scalar property followed by its
    /// list, and extended data last. Face sizes, edge sizes and nested entities all use group 90,
    /// so a reader separates them only by where they fall between the other properties; reordering
    /// any step changes how the output reads.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        this.WriteEntity(writer, stream, string.Empty, false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673872), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetHandle());
        writer.WriteValue(stream, this.GetOwnerHandle());
        writer.WriteValue(stream, this.GetLayerName5());
        writer.WriteValue(stream, this.GetLineTypeName2());
        // Coordinates are interleaved per vertex: two vertices give 10, 20, 30, 10, 20, 30 rather
        // than all X values first.
        foreach (CadPoint vertex in this.GetVertices())
        {
            writer.cmfj(stream, "10", vertex.GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, "20", vertex.GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, "30", vertex.GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        writer.WriteValue(stream, this.GetTextStyleName());
        foreach (int size in this.GetFaceSizes())
            writer.cmfj(stream, "90", size, CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetPlotStyleName2());
        foreach (int size in this.GetEdgeSizes())
            writer.cmfj(stream, "90", size, CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetMaterialName2());
        foreach (CadDoubleProperty point in this.GetPoints())
            writer.cmfj(stream, "140", (CadObjectBase)point, CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetColorName());
        // Sub-entities use group 91, which keeps them distinct from the group 90 lists around
        // them.
        foreach (CadInt32EntityProperty subEntity in this.GetSubEntities())
            writer.cmfj(stream, "91", (CadObjectBase)subEntity, CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetTagName());
        foreach (CadInt32EntityProperty nestedEntity in this.GetNestedEntities())
            writer.cmfj(stream, "90", (CadObjectBase)nestedEntity, CadConsts.CadAcadVersion.NONE, 3, 1);
        // Extended data from GetHeader goes last, after all of the mesh's own groups.
        writer.WriteExtendedData(stream, GetHeader());
    }
}
