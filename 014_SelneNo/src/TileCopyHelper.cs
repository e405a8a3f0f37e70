/*
 * Works on JPEG 2000 tile state. ComputeTileBounds clips a tile's rectangle to the image area and
 * stores each component's scaled origin and size. CopyTileRows and CopyTileDelta copy coder state
 * from tile 0 to the other tiles of one encoder state, which both select the same way. Both copy
 * loops are bounded by the primary data's component count, so the tiles array must hold at least
 * that many entries.
 */
using System;

/// <summary>
/// Helpers for JPEG 2000 tile bounds and coder state.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Larger scope work.")]
internal sealed partial class TileCopyHelper
{
    /// <summary>
    /// Computes the component bounds of the tile.
    /// </summary>
    /// <param name="tile">The tile.</param>
    /// <param name="info">The image info.</param>
    public static void ComputeTileBounds(Jpeg2000Tile tile, ImageInfo info)
    {
        ChannelMask component;
        uint i, x0, y0;

        // The start is the larger of the image origin and the tile start, and the end is the
        // smaller of the image end and the tile end. Example: origin 0 with 3 steps of 10 ends at
        // 30, so a tile spanning 20..40 is clipped to 20..30.
        uint tileX0 = (uint)Math.Max((int)info.GetFileSize(), (int)tile.GetTileX0());
        uint tileY0 = (uint)Math.Max((int)info.GetOffset(), (int)tile.GetTileY0());
        uint tileX1 = (uint)Math.Min((int)((long)info.GetFileSize() + info.GetWidth() * (long)info.GetLength()), (int)tile.GetTileX1());
        uint tileY1 = (uint)Math.Min((int)((long)info.GetOffset() + info.GetHeight() * (long)info.GetFlags()), (int)tile.GetTileY1());

        ChannelMask[] components = tile.GetComponents();
        for (i = 0; i < tile.GetComponentCount(); i++)
        {
            component = components[(int)i];
            // Origins divide the clipped start by the component's GetCell1 and GetCell2; width and
            // height come from the divided span together with GetCell11.
            x0 = (uint)MathUtils2.DivideCeiling((int)tileX0, (int)component.GetCell1());
            y0 = (uint)MathUtils2.DivideCeiling((int)tileY0, (int)component.GetCell2());
            int x1 = MathUtils2.DivideCeiling((int)tileX1, (int)component.GetCell1());
            uint y1 = (uint)MathUtils2.DivideCeiling((int)tileY1, (int)component.GetCell2());
            uint width = (uint)MathUtils2.CeilShiftRight(x1 - (int)x0, (int)component.GetCell11());
            uint height = (uint)MathUtils2.CeilShiftRight((int)(y1 - y0), (int)component.GetCell11());

            component.SetCell3(width);
            component.SetCell4(height);
            component.SetCell5(x0);
            component.SetCell6(y0);
        }
    }

    /// <summary>
    /// Copies the coder state of the first tile to the other tiles.
    /// </summary>
    /// <param name="state">The image state.</param>
    /// <exception cref="System.ArgumentNullException">The image state is null.</exception>
    public static void CopyTileRows(ImageState state)
    {
        if (state == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522707072));
        }

        CodecState2 source, target;
        uint i;
        ImageInfo info = state.GetPalette();
        // When cdek() returns 16, the encoder state is the palette entry at index GetFlags();
        // otherwise it comes from cdem().
        Jpeg2000EncoderState encoderState = state.GetImageSource().cdek() == 16u ? info.GetEntries()[state.GetFlags()] : state.GetImageSource().cdem();
        source = encoderState.GetTiles()[0];

        CodecState2[] tiles = encoderState.GetTiles();
        // Starts at 1 because tile 0 is the source; a component count of 0 or 1 copies nothing.
        for (i = 1; i < state.GetPrimaryData().GetComponentCount(); i++)
        {
            target = tiles[(int)i];
            target.SetRange(source.GetRange());
            target.SetCode(source.GetCode());
            target.SetBits(source.GetBits());
            target.SetMask(source.GetMask());
            target.SetShift(source.GetShift());
            int freqsLength = source.GetFreqs().Length;
            int cumFreqsLength = source.GetCumFreqs().Length;
            // Array.Copy fills the target's existing arrays, so each target's freqs and cumFreqs
            // must be at least as long as the source's, or it throws ArgumentException.
            System.Array.Copy(source.GetFreqs(), 0, target.GetFreqs(), 0, freqsLength);
            System.Array.Copy(source.GetCumFreqs(), 0, target.GetCumFreqs(), 0, cumFreqsLength);
        }
    }

    /// <summary>
    /// Copies the totals, counts and slots of the first tile to the other tiles.
    /// </summary>
    /// <param name="state">The image state.</param>
    /// <exception cref="System.ArgumentNullException">The image state is null.</exception>
    public static void CopyTileDelta(ImageState state)
    {
        if (state == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522707072));
        }

        ImageInfo info = state.GetPalette();
        Jpeg2000EncoderState encoderState = state.GetImageSource().cdek() == 16u ? info.GetEntries()[state.GetFlags()] : state.GetImageSource().cdem();
        CodecState2 source = encoderState.GetTiles()[0];
        CodecState2[] tiles = encoderState.GetTiles();
        for (uint i = 1; i < state.GetPrimaryData().GetComponentCount(); i++)
        {
            CodecState2 target = tiles[(int)i];
            target.SetTotal(source.GetTotal());
            target.SetCount(source.GetCount());
            // The slots go through CloneSlots rather than being assigned directly like the scalar
            // fields above.
            target.SetSlots(CloneSlots(source.GetSlots()));
        }
    }
}
