/*
 * Plain holder for a layer resource's kind, name and string value, read and set through paired
 * accessors with no checks.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;

internal sealed class LayerResourceInfo : OwnedBase
{
    private ResourceKind kind;

    private string name;

    private string value;

    /// <summary>
    /// Passes 0 to the base. The kind keeps its default value and both strings stay null until they
    /// are set.
    /// </summary>
    public LayerResourceInfo() : base(0)
    {
    }

    public ResourceKind GetKind()
    {
        return kind;
    }

    public void SetKind(ResourceKind newKind)
    {
        kind = newKind;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string newName)
    {
        name = newName;
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string newValue)
    {
        value = newValue;
    }
}
