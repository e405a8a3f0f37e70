/*
 * Holds one layer's major and minor type, start and end offsets, name, transform and visibility,
 * each read and set through plain accessors without validation. Fields start at their defaults, so
 * the name is null and visibility false until set. ToString formats the whole object through
 * ObjectFormatter.Describe.
 */
using SelneNo;

internal sealed class LayerInfo
{
    private ushort majorType;
    private ushort minorType;
    private uint startOffset;
    private uint endOffset;
    private string name;
    private SelneNo.Matrix transform;
    private bool visible;
    public LayerInfo()
    {
    }
    public ushort GetMajorType()
    {
        return majorType;
    }
    public void SetMajorType(ushort value)
    {
        majorType = value;
    }
    public ushort GetMinorType()
    {
        return minorType;
    }
    public void SetMinorType(ushort value)
    {
        minorType = value;
    }
    public uint GetStartOffset()
    {
        return startOffset;
    }
    /// <summary>
    /// The start and end offsets are set independently, and nothing keeps the start below the end.
    /// </summary>
    public void SetStartOffset(uint value)
    {
        startOffset = value;
    }
    public uint GetEndOffset()
    {
        return endOffset;
    }
    public void SetEndOffset(uint value)
    {
        endOffset = value;
    }
    public string GetName()
    {
        return name;
    }
    public void SetName(string value)
    {
        name = value;
    }
    public SelneNo.Matrix GetTransform()
    {
        return transform;
    }
    public void SetTransform(SelneNo.Matrix value)
    {
        transform = value;
    }
    public bool IsVisible()
    {
        return visible;
    }
    public void SetVisible(bool value)
    {
        visible = value;
    }
    public override string ToString()
    {
        return ObjectFormatter.Describe<LayerInfo>(this);
    }
}
