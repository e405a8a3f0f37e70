internal sealed partial class FlaggedRecord2 : IVectorTransform2
{
    private OptionFlags flags;
    private VectorChannelTransform firstChannel;
    private VectorChannelTransform secondChannel;
    private VectorChannelTransform thirdChannel;
    private Anchor3 anchor;
    private QuantizationTable quantizationTable;
    /// <summary>
    /// Passes the spec's tertiary, primary and secondary items, offset, matrix and extent to blhn
    /// in that order, then adds FromTransformSpec to flags so the record keeps which input built
    /// it.
    /// </summary>
    public FlaggedRecord2(TransformSpec spec)
    {
        blhn(spec.GetTertiaryItems(), spec.GetPrimaryItems(), spec.GetSecondaryItems(), spec.GetOffset(), spec.GetMatrix(), spec.GetExtent());
        flags |= OptionFlags.FromTransformSpec;
    }
    public FlaggedRecord2(ShapeDescriptor descriptor)
    {
        // Checks descriptor with ArgumentChecks2.eprv before any part is read, then feeds the same
        // six parts to blhn and marks FromShapeDescriptor.
        ArgumentChecks2.eprv<ShapeDescriptor>(descriptor, StringTable2.Lookup(-2077841990));
        blhn(
            descriptor.GetTertiaryArray(),
            descriptor.GetPrimaryArray(),
            descriptor.GetSecondaryArray(),
            descriptor.GetVectorOffset(),
            descriptor.GetMatrixTransform(),
            descriptor.GetExtraData());
        flags |= OptionFlags.FromShapeDescriptor;
    }
}
