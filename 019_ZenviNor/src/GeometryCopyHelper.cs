/*
 * Spreads codestream geometry and per-component coding settings. ClipTiles intersects a tile's
 * extent with the decoder's limits and stores each component's scaled, reduced size and origin on
 * that component. CopyTileData and CopyTileMetadata pick one block-data set, which is the band at
 * the context depth when the main coding style equals 16 and otherwise the default block. They
 * then copy segment 0's settings into every later segment, up to the layer's component count.
 */
using System;
internal sealed partial class GeometryCopyHelper
{
    public static void ClipTiles(JpegScanDecoder decoder, CodestreamState state)
    {
        // x0 and y0 take the larger of the tile origin and the decoder's limit. x1 and y1 take the
        // smaller of the tile end (origin plus sample size times tile size) and the decoder's
        // sampling limit, which gives the clipped region in image coordinates.
        uint x0 = (uint)Math.Max((int)state.GetTileX0(), (int)decoder.GetWidth());
        uint y0 = (uint)Math.Max((int)state.GetTileY0(), (int)decoder.GetHeight());
        uint x1 = (uint)Math.Min((int)((long)(ulong)state.GetTileX0() + state.GetSampleWidth() * (long)(ulong)state.GetTileWidth()), (int)decoder.GetSamplingX());
        uint y1 = (uint)Math.Min((int)((long)(ulong)state.GetTileY0() + state.GetSampleHeight() * (long)(ulong)state.GetTileHeight()), (int)decoder.GetSamplingY());
        RecordState4[] components = decoder.GetComponents();
        for (uint index = 0u; index < decoder.GetComponentCount(); index++)
        {
            RecordState4 component = components[(int)index];
            // Origins and ends are divided by the component's alpha and beta factors through
            // CeilDivide. The span is then passed through CeilDivPow2 with the component's
            // reduction level.
            uint componentX0 = (uint)IntegerMath.CeilDivide((int)x0, (int)component.GetAlpha());
            uint componentY0 = (uint)IntegerMath.CeilDivide((int)y0, (int)component.GetBeta());
            int componentX1 = IntegerMath.CeilDivide((int)x1, (int)component.GetAlpha());
            uint componentY1 = (uint)IntegerMath.CeilDivide((int)y1, (int)component.GetBeta());
            uint width = (uint)IntegerMath.CeilDivPow2(componentX1 - (int)componentX0, (int)component.GetReductionLevel());
            uint height = (uint)IntegerMath.CeilDivPow2((int)(componentY1 - componentY0), (int)component.GetReductionLevel());
            // Gamma and delta receive the reduced width and height, while epsilon and zeta receive
            // the unreduced component origin.
            component.SetGamma(width);
            component.SetDelta(height);
            component.SetEpsilon(componentX0);
            component.SetZeta(componentY0);
        }
    }

    public static void CopyTileData(MetadataContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException("tiffRasterData");
        }

        CodestreamState state = context.GetGeometry();
        ImageBlockData blockData = context.GetMainInfo().GetCodingStyle() == 16u ? state.GetBands()[context.GetDepth()] : context.GetMainInfo().GetDefaultBlock();
        GlyphTable2 first = blockData.GetSegments()[0];
        GlyphTable2[] segments = blockData.GetSegments();
        // Starts at 1 because segment 0 is the source. The segments array must hold at least the
        // layer's component count, or indexing throws.
        for (uint index = 1u; index < context.GetLayer1().GetComponentCount(); index++)
        {
            GlyphTable2 target = segments[(int)index];
            target.SetIndexCount(first.GetIndexCount());
            target.SetEdgeCount(first.GetEdgeCount());
            target.SetPointCount(first.GetPointCount());
            target.SetCurveCount(first.GetCurveCount());
            target.SetContourCount(first.GetContourCount());
            int offsetsLength = first.GetOffsets().Length;
            int lengthsLength = first.GetLengths().Length;
            // Copies into each target's existing buffers, so targets keep their own arrays. A
            // target buffer too short for the copy makes Buffer.BlockCopy throw ArgumentException.
            Buffer.BlockCopy(first.GetOffsets(), 0, target.GetOffsets(), 0, offsetsLength);
            Buffer.BlockCopy(first.GetLengths(), 0, target.GetLengths(), 0, lengthsLength);
        }
    }

    public static void CopyTileMetadata(MetadataContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException("tiffRasterData");
        }

        CodestreamState state = context.GetGeometry();
        ImageBlockData blockData = context.GetMainInfo().GetCodingStyle() == 16u ? state.GetBands()[context.GetDepth()] : context.GetMainInfo().GetDefaultBlock();
        GlyphTable2 first = blockData.GetSegments()[0];
        GlyphTable2[] segments = blockData.GetSegments();
        for (uint index = 1u; index < context.GetLayer1().GetComponentCount(); index++)
        {
            GlyphTable2 target = segments[(int)index];
            target.SetLineCount(first.GetLineCount());
            target.SetHintCount(first.GetHintCount());
            // The first segment's segments pass through CloneSegments before each target receives
            // them.
            target.SetSegments(CloneSegments(first.GetSegments()));
        }
    }
}
