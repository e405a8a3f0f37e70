/// <summary>
/// Lazily loaded block base that adds opacity, mask, blend mode and an availability flag, exposed
/// through getters. Subclasses fill the protected fields and implement WriteRecord; both
/// constructors only forward to LazyBlock.
/// </summary>
internal abstract class LayerBase2 : LazyBlock, IAvailability {
    protected float Opacity;
    protected LayerMaskData Mask;
    protected BlendModeKind blendMode;
    protected bool isAvailable;
    internal abstract void WriteRecord(ushort tag, BigEndianReader2 reader);
    internal LayerBase2(ProcessingContext context, FontFile font) : base(context, font) {
    }
    internal LayerBase2(CodestreamSource source, uint tag, uint offset, uint size) : base(source, tag, offset, size) {
    }
    public float GetOpacity() {
        return Opacity;
    }
    public LayerMaskData GetMask() {
        return Mask;
    }
    public BlendModeKind GetBlendMode() {
        return blendMode;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsAvailable() {
        return isAvailable;
    }
}
