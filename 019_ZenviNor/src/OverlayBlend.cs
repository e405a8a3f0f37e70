/// <summary>
/// Remaps the source channel against the backdrop b: below 128 it becomes max(0, 2s - (255 - b)),
/// otherwise min(255, b + 2(s - 128)). For b 100 and s 200 this gives 244, which goes to
/// ComposeChannel.
/// </summary>
internal sealed class OverlayBlend : ColorBlenderBase2
{
    public override byte BlendChannel(byte backdrop, byte source, byte third, byte fourth, byte fifth)
    {
        if (source < 128)
        {
            source = (byte) ((((int) source * 2 < 255 - (int) backdrop) ? 0 : ((int) source * 2 - (255 - (int) backdrop))));
        }
        else
        {
            source = (byte) ((((int) backdrop + 2 * ((int) source - 128) > 255) ? 255 : ((int) backdrop + 2 * ((int) source - 128))));
        }

        return ComposeChannel(backdrop, source, fourth, fifth, third);
    }
}
