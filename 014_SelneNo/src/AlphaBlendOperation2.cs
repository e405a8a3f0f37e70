/// <summary>
/// Multiply-mode blender that hands each channel's product to ComposeAlpha.
/// </summary>
internal sealed class AlphaBlendOperation2 : AlphaBlender {
    public AlphaBlendOperation2() : base(BlendMode.Multiply) {
    }

    public override byte BlendChannel(byte source, byte backdrop, byte sourceAlpha, byte backdropAlpha, byte opacity) {
        // Shifting by 8 divides by 256, so 255*255 gives 254.
        byte product = (byte)(source * backdrop >> 8);
        return ComposeAlpha((int)source, (int)product, (int)backdropAlpha, (int)opacity, (int)sourceAlpha);
    }
}
