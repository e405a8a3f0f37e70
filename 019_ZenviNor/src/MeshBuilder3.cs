using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Mesh record that is converted to a CAD mesh entity.
/// </summary>
internal sealed class MeshBuilder3 : CadRecordBase, ICadMeshData, ICadDocument
{
    private System.Collections.Generic.List<Cad3DPoint> vertices;

    /// <summary>
    /// Gets the vertices.
    /// </summary>
    public System.Collections.Generic.List<Cad3DPoint> GetVertices()
    {
        return vertices;
    }

    /// <summary>
    /// Sets the vertices.
    /// </summary>
    public void SetVertices(System.Collections.Generic.List<Cad3DPoint> value)
    {
        vertices = value;
    }

    private System.Collections.Generic.List<int> indices;

    /// <summary>
    /// Gets the face list items.
    /// </summary>
    public System.Collections.Generic.List<int> GetIndices()
    {
        return indices;
    }

    /// <summary>
    /// Sets the face list items.
    /// </summary>
    public void SetIndices(System.Collections.Generic.List<int> value)
    {
        indices = value;
    }

    private System.Collections.Generic.List<int> faceIndices;

    /// <summary>
    /// Gets the edge vertex indices. Each edge occupies 2 values.
    /// </summary>
    public System.Collections.Generic.List<int> GetFaceIndices()
    {
        return faceIndices;
    }

    /// <summary>
    /// Sets the edge vertex indices. Each edge occupies 2 values.
    /// </summary>
    public void SetFaceIndices(System.Collections.Generic.List<int> value)
    {
        faceIndices = value;
    }

    private System.Collections.Generic.List<double> creaseValues;

    /// <summary>
    /// Gets the crease value data.
    /// </summary>
    public System.Collections.Generic.List<double> GetCreaseValues()
    {
        return creaseValues;
    }

    /// <summary>
    /// Sets the crease value data.
    /// </summary>
    public void SetCreaseValues(System.Collections.Generic.List<double> value)
    {
        creaseValues = value;
    }

    private System.String name;

    /// <summary>
    /// Gets the name.
    /// </summary>
    public System.String GetName()
    {
        return name;
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    public void SetName(System.String value)
    {
        name = value;
    }

    /// <summary>
    /// Gets the entity count.
    /// </summary>
    /// <returns></returns>
    public override int GetEntityCount()
    {
        return 1;
    }

    public override List<CadEntityBase> GetEntities(EntityContext context)
    {
        ArgbColor3 color = null;
        if (GetLayerStyle().GetPrimaryStyle() != null && GetLayerStyle().GetPrimaryStyle().GetColor().Alpha() != 0)
        {
            color = GetLayerStyle().GetPrimaryStyle().GetColor();
        }
        else if (GetLayerStyle().GetSecondaryStyle() != null && GetLayerStyle().GetSecondaryStyle().GetColor().Alpha() != 0)
        {
            color = GetLayerStyle().GetSecondaryStyle().GetColor();
        }

        if (color == null)
        {
            return new List<CadEntityBase>();
        }

        CadMesh cadMesh = new CadMesh() {ColorId = ToRgbColor(color).GetColorIndex()};

        if (GetLayerStyle().GetPrimaryStyle() != null)
        {
            cadMesh.LineWeight = (short) GetLayerStyle().GetPrimaryStyle().GetLineWeight();
        }

        cadMesh.EdgeCount = GetFaceIndices().Count/2;
        cadMesh.VertexIndices = GetFaceIndices();
        cadMesh.EdgeCreaseCount = GetCreaseValues().Count;
        cadMesh.EdgeCreateValues = GetCreaseValues();
        cadMesh.VersionNumber = 2;
        cadMesh.VertexCount = GetVertices().Count;
        cadMesh.Vertices = GetVertices();
        cadMesh.SizeOfFaceList = GetIndices().Count;
        cadMesh.FaceListItems = GetIndices();
        ApplyHandleOffset(cadMesh, 0);
        ApplyLayer(cadMesh, GetLayerStyle());
        return new List<CadEntityBase>() {cadMesh};
    }
}
