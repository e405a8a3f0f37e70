using System.Collections.Generic;

/// <summary>
/// Vertices, indices, face indices and material ids are separate lists; nothing here keeps their
/// lengths in step, so callers must.
/// </summary>
internal interface ICadMeshData : ICadDocument
{
    //
    // Summary:
    //     Gets the vertices
    List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint> GetVertices();

    //
    // Summary:
    //     Sets the vertices
    void SetVertices(List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint> p0);

    //
    // Summary:
    //     Gets the indices
    List<int> GetIndices();

    //
    // Summary:
    //     Sets the indices
    void SetIndices(List<int> p0);

    //
    // Summary:
    //     Gets the face indices
    List<int> GetFaceIndices();

    //
    // Summary:
    //     Sets the face indices
    void SetFaceIndices(List<int> p0);

    //
    // Summary:
    //     Gets the material ids
    List<double> GetMaterialIds();

    //
    // Summary:
    //     Sets the material ids
    void SetMaterialIds(List<double> p0);

    //
    // Summary:
    //     Gets the name
    string GetName();

    //
    // Summary:
    //     Sets the name
    void SetName(string p0);
}
