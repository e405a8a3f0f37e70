/*
 * Supports JPEG 2000 decoding. ComputeTileBlocks clips a tile to the tile grid's extent and
 * derives each component's origin and size from that clipped area. The two copy methods take
 * component 0's parameters and copy them onto every other component: one copies resolution,
 * code-block, wavelet and precinct settings, the other quantization style, guard bits and step
 * sizes. Both edit the current tile's coding parameters when the decoder state is 16, and the
 * decoder's default tile parameters otherwise.
 */
#pragma warning disable
using System;
using System.Linq;
using System.Text;

internal sealed partial class TileGeometryHelper
{
    public static void ComputeTileBlocks(Jpeg2000Tile tile, Jpeg2000Header header)
    {
        // The start is the larger of the grid origin and the tile offset, so a tile reaching
        // before the grid origin is clipped to it.
        uint x0 = (uint)Math.Max((int)header.Tx0, (int)tile.GetOffsetX());
        uint y0 = (uint)Math.Max((int)header.Ty0, (int)tile.GetOffsetY());
        // The end is the smaller of the tile end and the grid end Tx0 + Tw * Tdx, computed in
        // long; e.g. Tx0 0, Tw 4, Tdx 256 gives 1024, so a tile ending at 1100 stops at 1024.
        uint x1 = (uint)Math.Min((int)((long)header.Tx0 + header.Tw * (long)header.Tdx), (int)tile.GetEndX());
        uint y1 = (uint)Math.Min((int)((long)header.Ty0 + header.Th * (long)header.Tdy), (int)tile.GetEndY());
        ImageRecord2[] components = tile.GetComponents();
        // Only the first GetComponentCount() entries of the components array are processed.
        for (uint i = 0u; (long)i < (long)tile.GetComponentCount(); i++)
        {
            ImageRecord2 component = components[i];
            // Component bounds divide the clipped x bounds by the first value and the y bounds by
            // the second value through BitMath2.CeilDivide.
            uint componentX0 = (uint)BitMath2.CeilDivide((int)x0, (int)component.GetFirstValue());
            uint componentY0 = (uint)BitMath2.CeilDivide((int)y0, (int)component.GetSecondValue());
            int componentX1 = BitMath2.CeilDivide((int)x1, (int)component.GetFirstValue());
            uint componentY1 = (uint)BitMath2.CeilDivide((int)y1, (int)component.GetSecondValue());
            // Extents are reduced with the eleventh value via BitMath2.CeilDivideByPowerOfTwo and
            // stored as the third and fourth values, with the origin stored as the fifth and
            // sixth.
            uint width = (uint)BitMath2.CeilDivideByPowerOfTwo(componentX1 - (int)componentX0, (int)component.GetEleventhValue());
            uint height = (uint)BitMath2.CeilDivideByPowerOfTwo((int)(componentY1 - componentY0), (int)component.GetEleventhValue());
            component.SetThirdValue(width);
            component.SetFourthValue(height);
            component.SetFifthValue(componentX0);
            component.SetSixthValue(componentY0);
        }
    }

    public static void CopyComponentParams(CodestreamDecodingContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312996045));
        }

        Jpeg2000Header codingParameters = context.CodingParameters;
        // State 16 selects the current tile's own parameters; any other state edits the decoder's
        // default tile parameters instead.
        CodingParameters tileParameters = (context.Decoder.State == 16u ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent);
        CodingParameters2 first = tileParameters.TileComponentCodingParams[0];
        CodingParameters2[] tileComponentCodingParams = tileParameters.TileComponentCodingParams;
        // Starts at 1 because component 0 is the source, so with a single component nothing
        // changes; the parameter array must have an entry for every image component.
        for (uint k = 1u; k < context.PrivateImage.GetComponentCount(); k++)
        {
            CodingParameters2 target = tileComponentCodingParams[(int)k];
            target.NumResolutions = first.NumResolutions;
            target.CodeBlocksWidth = first.CodeBlocksWidth;
            target.CodeBlocksHeight = first.CodeBlocksHeight;
            target.CodeBlockCodingStyle = first.CodeBlockCodingStyle;
            target.WavelettTransformationIdentifier = first.WavelettTransformationIdentifier;
            // Precinct values are copied into the target's existing arrays, which must be at least
            // as long as the source arrays, or Array.Copy throws.
            int widthCount = first.PrecintWidth.Length;
            int heightCount = first.PrecintHeight.Length;
            Array.Copy((Array)first.PrecintWidth, 0, (Array)target.PrecintWidth, 0, widthCount);
            Array.Copy((Array)first.PrecintHeight, 0, (Array)target.PrecintHeight, 0, heightCount);
        }
    }

    public static void CopyQuantizationParams(CodestreamDecodingContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312996045));
        }

        Jpeg2000Header codingParameters = context.CodingParameters;
        CodingParameters tileParameters = (context.Decoder.State == 16u ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent);
        CodingParameters2 first = tileParameters.TileComponentCodingParams[0];
        CodingParameters2[] tileComponentCodingParams = tileParameters.TileComponentCodingParams;
        for (uint j = 1u; j < context.PrivateImage.GetComponentCount(); j++)
        {
            CodingParameters2 target = tileComponentCodingParams[(int)j];
            target.QuantizationStyle = first.QuantizationStyle;
            target.NumGuardBits = first.NumGuardBits;
            // Unlike the scalar fields, step sizes are passed through brfd before assignment.
            target.StepSizes = TileGeometryHelper.brfd(first.StepSizes);
        }
    }
}
