sealed partial class LayerReference : ValueNodeBase
{
    private readonly ByteMode layerInfo;
    private readonly SizedStyleKey mask;

    internal static LayerReference Create (ValueBase value)
    {
        return new LayerReference(value);
    }

    /// <summary>
    /// Both fields are readonly, so a reference without a mask keeps reporting true for its whole
    /// lifetime.
    /// </summary>
    public bool HasNoMask ()
    {
        return mask == null;
    }

    public SizedStyleKey GetMask ()
    {
        return mask;
    }

    public ByteMode GetLayerInfo ()
    {
        return layerInfo;
    }
}
