/*
 * Scene node that holds a layer name and a visibility vector. A visit passes the node to the
 * visitor only while it is enabled. IsTemporary tests the name against a fixed prefix.
 */
using System;

[Serializable]
internal sealed class LayerReference : NodeBase5
{
    private Vector3D2 visibility = Vector3D2.Zero;

    private readonly string layerName;

    public LayerReference(Vector3D2 visibility, string layerName)
    {
        this.visibility = visibility;
        this.layerName = layerName;
    }

    internal override void Visit(VisualNode visitor)
    {
        if (IsEnabled())
        {
            visitor.VisitIxs(this);
        }
    }

    public Vector3D2 GetVisibility()
    {
        return visibility;
    }

    public void SetVisibility(Vector3D2 value)
    {
        this.visibility = value;
    }

    public string GetLayerName()
    {
        return layerName;
    }

    /// <summary>
    /// Calls StartsWith on the name, so a node built with a null name throws here. The comparison
    /// is culture-sensitive because no StringComparison is passed.
    /// </summary>
    public bool IsTemporary()
    {
        return layerName.StartsWith(ResourceStrings2.GetString(-923315047));
    }
}
