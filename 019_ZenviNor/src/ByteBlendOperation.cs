/// <summary>
/// Blends one color channel in overlay style, then mixes the result by alpha through
/// CombineChannel.
/// </summary>
internal sealed class ByteBlendOperation : ColorBlenderBase2 {
    public override byte BlendChannel(byte source, byte backdrop, byte alpha, byte sourceAlpha, byte backdropAlpha) {
        byte blended = backdrop;
        if (blended < 128) {
            // A dark backdrop multiplies: source 200 and backdrop 64 give 12800 >> 7 = 100.
            blended = (byte)(source * blended >> 7);
        } else {
            blended = (byte)(255 - ((255 - blended) * (255 - source) >> 7));
        }
        return CombineChannel(source, blended, sourceAlpha, backdropAlpha, alpha);
    }
}
