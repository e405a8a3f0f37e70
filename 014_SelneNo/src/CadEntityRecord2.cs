/*
 * Builds a CAD entity record whose short, string and double values live in attribute entries
 * created through CadAttributeFactory.aseg and held in inherited fields, while its list values are
 * plain references. Scalar getters and setters forward to each entry's GetValue52 and SetValue, so
 * they rely on the constructor having filled those fields first. List setters swap the stored
 * reference. AcceptPrimary hands the entity to a visitor.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadEntityRecord2 : CadEntityWithHandles
{
    /// <summary>
    /// These three int lists exist only in this class; the constructor sets each to an empty list
    /// and the setters store the given reference as is.
    /// </summary>
    private List<int> vertexIndices;

    private List<int> faceIndices;

    private List<int> edgeIndices;

    public CadEntityRecord2()
    {
        // One string from StringTable is passed to each of the next six factory calls; each cast
        // throws InvalidCastException if aseg returns an object of another type.
        string text = StringTable.GetString(1522671947);
        baah = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, text);
        baaf = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, text);
        baae = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad003, this, text);
        baac = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad072, this, text);
        baai = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad073, this, text);
        baal = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, this, text);
        text = StringTable.GetString(1522677305);
        // These two entries use the second string, and their return values are not stored in this
        // constructor.
        CadAttributeFactory.aseg(CadEntityAttribute.Cad005, this, text);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad330, this, text);
        // Every list property starts as an empty list rather than null, so callers can add items
        // straight after construction.
        SetAttributes(new List<CadDoubleProperty>());
        SetAncestors(new List<CadShortEntry>());
        SetLayers(new List<CadShortEntry>());
        SetBlocks2(new List<CadStringEntry>());
        SetControlPoints(new List<CadDoubleProperty>());
        SetTangents(new List<CadDoubleProperty>());
        SetPoints(new List<CadDoubleProperty>());
        SetSegments(new List<CadDoubleProperty>());
        SetGroups(new List<CadStringEntry>());
        SetVertexIndices(new List<int>());
        SetFaceIndices(new List<int>());
        SetEdgeIndices(new List<int>());
    }

    public List<int> GetEdgeIndices()
    {
        return edgeIndices;
    }

    public void SetEdgeIndices(List<int> value)
    {
        edgeIndices = value;
    }

    public List<int> GetFaceIndices()
    {
        return faceIndices;
    }

    public void SetFaceIndices(List<int> value)
    {
        faceIndices = value;
    }

    public List<int> GetVertexIndices()
    {
        return vertexIndices;
    }

    public void SetVertexIndices(List<int> value)
    {
        vertexIndices = value;
    }

    /// <summary>
    /// Reads through the baac entry made in the constructor; the other scalar accessors below
    /// follow the same pattern with their own entry.
    /// </summary>
    public short GetColorIndex()
    {
        return baac.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        baac.SetValue(value);
    }

    /// <summary>
    /// List accessors pass the list reference itself, so a caller's changes to the returned list
    /// change this entity too.
    /// </summary>
    public List<CadDoubleProperty> GetAttributes()
    {
        return baad;
    }

    public void SetAttributes(List<CadDoubleProperty> value)
    {
        baad = value;
    }

    public string GetLayerName3()
    {
        return baae.GetValue52();
    }

    public void SetLayerName3(string value)
    {
        baae.SetValue(value);
    }

    public short GetLineTypeIndex()
    {
        return baaf.GetValue52();
    }

    public void SetLineTypeIndex(short value)
    {
        baaf.SetValue(value);
    }

    public List<CadShortEntry> GetAncestors()
    {
        return baag;
    }

    public void SetAncestors(List<CadShortEntry> value)
    {
        baag = value;
    }

    public string GetTypeName()
    {
        return baah.GetValue52();
    }

    public void SetTypeName(string value)
    {
        baah.SetValue(value);
    }

    public short GetFlags()
    {
        return baai.GetValue52();
    }

    public void SetFlags(short value)
    {
        baai.SetValue(value);
    }

    public List<CadDoubleProperty> GetPoints()
    {
        return baaj;
    }

    public void SetPoints(List<CadDoubleProperty> value)
    {
        baaj = value;
    }

    public List<CadDoubleProperty> GetSegments()
    {
        return baak;
    }

    public void SetSegments(List<CadDoubleProperty> value)
    {
        baak = value;
    }

    public double GetThickness()
    {
        return baal.GetValue52();
    }

    public void SetThickness(double value)
    {
        baal.SetValue(value);
    }

    public List<CadDoubleProperty> GetTangents()
    {
        return baam;
    }

    public void SetTangents(List<CadDoubleProperty> value)
    {
        baam = value;
    }

    public List<CadDoubleProperty> GetControlPoints()
    {
        return baan;
    }

    public void SetControlPoints(List<CadDoubleProperty> value)
    {
        baan = value;
    }

    public List<CadShortEntry> GetLayers()
    {
        return baao;
    }

    public void SetLayers(List<CadShortEntry> value)
    {
        baao = value;
    }

    public List<CadStringEntry> GetBlocks2()
    {
        return baap;
    }

    public void SetBlocks2(List<CadStringEntry> value)
    {
        baap = value;
    }

    public List<CadStringEntry> GetGroups()
    {
        return baaq;
    }

    public void SetGroups(List<CadStringEntry> value)
    {
        baaq = value;
    }

    /// <summary>
    /// Double dispatch: the visitor receives this entity through its VisitEntity52 overload.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity52(this);
    }
}
