/*
 * Builds a fixed three-entry LayerBlendHeader array from exactly two ushort components and throws
 * FrameworkException for any other count.
 */
using Aspose.PSD.CoreExceptions;

internal static class PaletteBuilder
{
    internal static LayerBlendHeader[] BuildPalette(ushort[] upidComponents)
    {
        if (upidComponents.Length != 2)
        {
            throw new FrameworkException("[SHOULD NOT OCCURS] Documentation claims that GPS-upid len is 2);");
        }

        // Only the low byte of each component is kept, so 0x0102 becomes 0x02.
        byte b = (byte)upidComponents[0];
        byte b2 = (byte)upidComponents[1];
        return new LayerBlendHeader[3]
        {
            new LayerBlendHeader((byte)1, b, b2, (byte)0, (byte)0, (byte)0),
            new LayerBlendHeader((byte)2, (byte)1, (byte)1, (byte)0, (byte)1, (byte)0),
            new LayerBlendHeader((byte)3, (byte)1, (byte)1, (byte)0, (byte)2, (byte)0)
        };
    }
}
