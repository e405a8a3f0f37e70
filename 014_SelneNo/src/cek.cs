/*
 * Models a MESH drawing entity as vertex, face-index, edge-index and crease lists plus optional
 * handle properties, and writes it out as group-coded fields. The constructor builds each property
 * for its group code, registering three of them through ColumnFactory, and marks the entity as
 * MESH. WriteContent emits base fields, a marker field and four optional handles, then alternates
 * one optional property with one list: vertices as 10/20/30 triples, faces and edges as 90,
 * creases as 140, children as 91 and dependents as 90, ending with xdata. DctBasisKey is a
 * separate equatable key whose value is a product of two DCT weights.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed partial class MeshObject : StyledElement
{
    private List<Vector3D> vertices;
    private List<int> faceIndices;
    private List<int> edgeIndices;

    public MeshObject()
    {
        // Layer, linetype and material are created and registered on this entity with the same
        // name argument; the rest come from CreateColumn or direct construction, and colorHandle
        // and parentHandle share group code Cad092.
        layerHandle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312963938));
        linetypeHandle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312963938));
        materialHandle = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312963938));
        colorHandle = new IntProperty(CadGroupCode.Cad092);
        // Every list starts empty, so a fresh mesh writes no vertex, face, edge, crease, child or
        // dependent fields.
        vertices = new List<Vector3D>();
        groupHandle = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad093);
        faceIndices = new List<int>();
        textureHandle = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad094);
        edgeIndices = new List<int>();
        shadowHandle = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad095);
        creases = new List<DoubleProperty>();
        sourceHandle = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad090);
        childHandles = new List<IntProperty>();
        parentHandle = new IntProperty(CadGroupCode.Cad092);
        dependentHandles = new List<IntProperty>();
        SetMode(DxfEntityType.MESH);
    }

    /// <summary>
    /// Getters hand out the live lists and setters store the caller's list, so changes made through
    /// either reach WriteContent; setting a null list makes its foreach there throw.
    /// </summary>
    public List<IntProperty> GetDependentHandles()
    {
        return dependentHandles;
    }

    public void SetDependentHandles(List<IntProperty> value)
    {
        dependentHandles = value;
    }

    public IntProperty GetParentHandle()
    {
        return parentHandle;
    }

    public void SetParentHandle(IntProperty value)
    {
        parentHandle = value;
    }

    public List<Vector3D> GetVertices()
    {
        return vertices;
    }

    public void SetVertices(List<Vector3D> value)
    {
        vertices = value;
    }

    public List<int> GetFaceIndices()
    {
        return faceIndices;
    }

    public void SetFaceIndices(List<int> value)
    {
        faceIndices = value;
    }

    public List<int> GetEdgeIndices()
    {
        return edgeIndices;
    }

    public void SetEdgeIndices(List<int> value)
    {
        edgeIndices = value;
    }

    public ShortProperty GetLayerHandle()
    {
        return layerHandle;
    }

    public void SetLayerHandle(ShortProperty value)
    {
        layerHandle = value;
    }

    public IntProperty GetMaterialHandle()
    {
        return materialHandle;
    }

    public void SetMaterialHandle(IntProperty value)
    {
        materialHandle = value;
    }

    public IntProperty GetGroupHandle()
    {
        return groupHandle;
    }

    public void SetGroupHandle(IntProperty value)
    {
        groupHandle = value;
    }

    public ShortProperty GetLinetypeHandle()
    {
        return linetypeHandle;
    }

    public void SetLinetypeHandle(ShortProperty value)
    {
        linetypeHandle = value;
    }

    public IntProperty GetColorHandle()
    {
        return colorHandle;
    }

    public void SetColorHandle(IntProperty value)
    {
        colorHandle = value;
    }

    public IntProperty GetTextureHandle()
    {
        return textureHandle;
    }

    public void SetTextureHandle(IntProperty value)
    {
        textureHandle = value;
    }

    public IntProperty GetShadowHandle()
    {
        return shadowHandle;
    }

    public void SetShadowHandle(IntProperty value)
    {
        shadowHandle = value;
    }

    public List<DoubleProperty> GetCreases()
    {
        return creases;
    }

    public void SetCreases(List<DoubleProperty> value)
    {
        creases = value;
    }

    public IntProperty GetSourceHandle()
    {
        return sourceHandle;
    }

    public void SetSourceHandle(IntProperty value)
    {
        sourceHandle = value;
    }

    public List<IntProperty> GetChildHandles()
    {
        return childHandles;
    }

    public void SetChildHandles(List<IntProperty> value)
    {
        childHandles = value;
    }

    public override DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.MESH;
        }
    }

    /// <summary>
    /// Double dispatch: the visitor's mesh-specific method receives this entity.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitMesh(this);
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer streamContainer)
    {
        // The statements below fix the output order of group codes; moving one changes where its
        // fields appear in the written entity.
        SaveFields(writer, streamContainer, string.Empty, false);
        writer.WriteField(streamContainer, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963938), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(streamContainer, GetLayerHandle());
        writer.WriteOptional(streamContainer, GetLinetypeHandle());
        writer.WriteOptional(streamContainer, GetMaterialHandle());
        writer.WriteOptional(streamContainer, GetColorHandle());
        foreach (Vector3D vertex in GetVertices())
        {
            // Each vertex yields three fields, so two vertices give six values in the order X1,
            // Y1, Z1, X2, Y2, Z2.
            writer.WriteField(streamContainer, "10", vertex.X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(streamContainer, "20", vertex.Y, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(streamContainer, "30", vertex.Z, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(streamContainer, GetGroupHandle());
        foreach (int face in GetFaceIndices())
        {
            // Face and edge entries both use code 90; in this method only the optional texture
            // handle is written between the two runs.
            writer.WriteField(streamContainer, "90", face, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(streamContainer, GetTextureHandle());
        foreach (int edge in GetEdgeIndices())
        {
            writer.WriteField(streamContainer, "90", edge, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(streamContainer, GetShadowHandle());
        foreach (DoubleProperty crease in GetCreases())
        {
            // The cast makes the compiler pick the WriteField overload taking a
            // ValueDescriptorBase, since the property object is passed rather than a number.
            writer.WriteField(streamContainer, "140", (ValueDescriptorBase)crease, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(streamContainer, GetSourceHandle());
        foreach (IntProperty child in GetChildHandles())
        {
            writer.WriteField(streamContainer, "91", (ValueDescriptorBase)child, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(streamContainer, GetParentHandle());
        foreach (IntProperty dependent in GetDependentHandles())
        {
            writer.WriteField(streamContainer, "90", (ValueDescriptorBase)dependent, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteXdata(streamContainer, XdataContainer);
    }
}

/// <summary>
/// Cache key for a DCT scaling weight. CreateValue returns 0.25·w(index)·w(cos45), where w is 1/√2
/// for 0 and 1 otherwise: (0,0) gives 0.125, (0,3) about 0.1768, and (2,5) gives 0.25.
/// </summary>
internal sealed class DctBasisKey : ValueProvider2, System.IEquatable<DctBasisKey>
{
    private readonly int index;
    private readonly int cos45;
    private readonly int hash;

    public DctBasisKey(int index, int cos45)
    {
        this.index = index;
        this.cos45 = cos45;
        // Packs index into the upper 16 bits and adds cos45, so (2,5) gives 131077; it is computed
        // once because both inputs are readonly.
        this.hash = (index << 16) + cos45;
    }

    public override System.ValueType CreateValue()
    {
        return 0.25 * DctBasisKey.getWeight(index) * DctBasisKey.getWeight(cos45);
    }

    public override int GetHashCode()
    {
        return hash;
    }

    public override bool Equals(System.Object obj)
    {
        return Equals(obj as DctBasisKey);
    }

    public bool Equals(DctBasisKey obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((System.Object)this == (obj))
        {
            return true;
        }
        if (this.GetType() != obj.GetType())
        {
            return false;
        }
        // Past the null, identity and type checks, equality rests on the packed hash alone, so two
        // keys match whenever their index and cos45 pack to the same value.
        return GetHashCode() == obj.GetHashCode();
    }

    private static double getWeight(int value)
    {
        return value == 0 ? 0.7071067811865475 : 1d;
    }
}
