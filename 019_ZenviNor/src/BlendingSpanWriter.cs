/*
 * Writes pixels from a style source into the raster's int array, either copying them unchanged or
 * mixing them in through blend functions that the constructor picks once. The constructor derives
 * three switches from the source's output flags and the layout. An opaque source is copied
 * directly. A row-invariant source is read once and reused down a column or a rectangle. The blend
 * flags choose one function for full coverage and one for partial coverage. Each Write method
 * finds its start with ComputeIndex, advances by the GetDegree stride for each further row, and
 * reads through the shared spanBuffer when it has to blend.
 */
using System;

/// <summary>
/// Writes spans of source pixels into a raster, copying them directly or blending them by coverage
/// </summary>
internal sealed class BlendingSpanWriter : StyledEntityBase
{
    /// <summary>
    /// Scratch row sized to the raster width, so any span read into it may hold at most that many
    /// pixels; all Write methods share it and its contents only matter within one call.
    /// </summary>
    private int[] spanBuffer;
    /// <summary>
    /// opaqueBlend is always called with alpha 255; coverageBlend is called with the partial
    /// coverage value.
    /// </summary>
    private PixelBlender2.BlendRowDelegate opaqueBlend;
    private PixelBlender2.BlendRowDelegate coverageBlend;
    /// <summary>
    /// True exactly when the source reports Opaque output; then pixels are read straight into the
    /// raster array without any blend call.
    /// </summary>
    private bool copyDirect;
    /// <summary>
    /// When set, the source yields the same value down a column, so multi-row writes read it only
    /// once.
    /// </summary>
    private bool rowInvariant;

    /// <summary>
    /// Create new instance of <see cref="BlendingSpanWriter"/> class
    /// </summary>
    /// <param name="raster">The raster that receives the pixels</param>
    /// <param name="layout"></param>
    /// <param name="source">The source of the pixels to write</param>
    public BlendingSpanWriter(PixelRaster raster, TextLayout3 layout, ColorTableFilterBase.ColorTableFilterResult source) : base(raster, layout, source)
    {
        this.spanBuffer = new int[raster.GetWidth()];
        var options = PixelBlender2.BlendFlags.None;
        // A source that is not fully opaque makes both blend functions use the SourceAlpha flag.
        if ((source.GetOutputFlags() & ColorOutput.Opaque) == 0)
        {
            options |= PixelBlender2.BlendFlags.SourceAlpha;
        }

        // The layout flags are compared for equality with Fill, not bit-tested, and a
        // GradientBrushFactory in the tab stops also rules out SolidColor.
        if (layout.GetLayoutFlags() == ColorMode4.Fill && !(layout.GetTabStops() is GradientBrushFactory))
        {
            options |= PixelBlender2.BlendFlags.SolidColor;
        }

        this.opaqueBlend = PixelBlender2.GetBlendFunction(options);
        // Same flags plus Coverage, so the two functions differ only in how the coverage argument
        // is applied.
        this.coverageBlend = PixelBlender2.GetBlendFunction(options | PixelBlender2.BlendFlags.Coverage);
        this.copyDirect = false;
        if ((source.GetOutputFlags() & ColorOutput.Opaque) != 0)
        {
            this.copyDirect = true;
        }

        this.rowInvariant = (source.GetOutputFlags() & ColorOutput.RowInvariant) != 0;
    }

    /// <summary>
    /// Writes count pixels of row y starting at x at full coverage.
    /// </summary>
    public override void WriteRun(int x, int y, int count)
    {
        var index = this.GetEntity().ComputeIndex(x, y);
        if (this.copyDirect)
        {
            // ReadPixels fills the raster array at index directly, so nothing needs mixing.
            this.GetStyleReference().ReadPixels(x, y, this.GetEntity().GetIndices(), index, count);
            return;
        }

        var buffer = this.spanBuffer;
        this.GetStyleReference().ReadPixels(x, y, buffer, 0, count);
        // Otherwise the source row goes into the scratch buffer first and is blended in at full
        // alpha.
        this.opaqueBlend(this.GetEntity().GetIndices(), index, buffer, 0, count, 255);
    }

    /// <summary>
    /// runs holds run lengths ended by a value of zero or less, and coverage holds one alpha per
    /// run at the same position in the array.
    /// </summary>
    public override void WriteIndexedRow(int x, int y, byte[] coverage, short[] runs)
    {
        var buffer = this.spanBuffer;
        var index = this.GetEntity().ComputeIndex(x, y);
        var source = this.GetStyleReference();
        var i = 0;
        // Direct path: full coverage copies source pixels over the raster, and only partial
        // coverage needs the scratch buffer and a blend.
        if (this.copyDirect || (source.GetOutputFlags() & ColorOutput.Opaque) != 0)
        {
            while (true)
            {
                int run = runs[i];
                if (run <= 0)
                {
                    break;
                }

                // Coverage 0 leaves the raster untouched for the whole run, but index and x still
                // advance below.
                var alpha = coverage[i];
                if (alpha != 0)
                {
                    if (alpha == 255)
                    {
                        source.ReadPixels(x, y, this.GetEntity().GetIndices(), index, run);
                    }
                    else
                    {
                        source.ReadPixels(x, y, buffer, 0, run);
                        this.coverageBlend(this.GetEntity().GetIndices(), index, buffer, 0, run, alpha);
                    }
                }

                index += run;
                // With GetEnabled true the arrays are indexed by pixel offset, so runs {3,…} put
                // the next entry at i = 3; otherwise the entries are packed and i steps by one.
                if (this.GetEnabled())
                {
                    i += run;
                }
                else
                {
                    i++;
                }

                // x moves with index so the next ReadPixels reads the source columns that match
                // the raster position.
                x += run;
            }
        }
        else
        {
            while (true)
            {
                int run = runs[i];
                if (run <= 0)
                {
                    break;
                }

                var alpha = coverage[i];
                if (alpha != 0)
                {
                    // Both blend variants need the source pixels, so they are read before the
                    // alpha choice.
                    source.ReadPixels(x, y, buffer, 0, run);
                    if (alpha == 255)
                    {
                        this.opaqueBlend(this.GetEntity().GetIndices(), index, buffer, 0, run, 255);
                    }
                    else
                    {
                        this.coverageBlend(this.GetEntity().GetIndices(), index, buffer, 0, run, alpha);
                    }
                }

                index += run;
                if (this.GetEnabled())
                {
                    i += run;
                }
                else
                {
                    i++;
                }

                x += run;
            }
        }
    }

    /// <summary>
    /// Writes a vertical strip of count pixels in column x, going down from y with one alpha; the
    /// do-while writes one pixel even when count is 0.
    /// </summary>
    public override void WriteSingle(int x, int y, int count, byte alpha)
    {
        var buffer = this.spanBuffer;
        var index = this.GetEntity().ComputeIndex(x, y);
        var source = this.GetStyleReference();
        var stride = this.GetEntity().GetDegree();

        if (this.rowInvariant)
        {
            // Row-invariant source: one read gives the value used for every row of the strip.
            source.ReadPixels(x, y, buffer, 0, 1);
            var color = buffer[0];
            if (this.copyDirect)
            {
                if (alpha == 255)
                {
                    do
                    {
                        // Opaque at full alpha: plain store, one row down per step.
                        this.GetEntity().GetIndices()[index] = color;
                        index += stride;
                    }
                    while (--count > 0);
                    return;
                }

                do
                {
                    // Partial alpha on an opaque source mixes the colour with the existing pixel
                    // via ColorMath.LerpArgbByte, with no blend function involved.
                    this.GetEntity().GetIndices()[index] = ColorMath.LerpArgbByte(color, this.GetEntity().GetIndices()[index], alpha);
                    index += stride;
                }
                while (--count > 0);
                return;
            }

            // The buffer keeps the single pixel read above, so only the target index moves between
            // calls.
            var blend = alpha == 255 ? this.opaqueBlend : this.coverageBlend;
            do
            {
                blend(this.GetEntity().GetIndices(), index, buffer, 0, 1, alpha);
                index += stride;
            }
            while (--count > 0);
            return;
        }

        if (this.copyDirect)
        {
            if (alpha == 255)
            {
                do
                {
                    source.ReadPixels(x, y, this.GetEntity().GetIndices(), index, 1);
                    // y advances because this source differs per row, so each row needs its own
                    // read.
                    y++;
                    index += stride;
                }
                while (--count > 0);
                return;
            }

            do
            {
                source.ReadPixels(x, y, buffer, 0, 1);
                this.GetEntity().GetIndices()[index] = ColorMath.LerpArgbByte(buffer[0], this.GetEntity().GetIndices()[index], alpha);
                y++;
                index += stride;
            }
            while (--count > 0);
            return;
        }

        var blendFunction = alpha == 255 ? this.opaqueBlend : this.coverageBlend;
        do
        {
            source.ReadPixels(x, y, buffer, 0, 1);
            blendFunction(this.GetEntity().GetIndices(), index, buffer, 0, 1, alpha);
            y++;
            index += stride;
        }
        while (--count > 0);
    }

    /// <summary>
    /// Fills a width × height rectangle at full coverage, one raster row per step of stride.
    /// </summary>
    public override void WriteRepeated(int x, int y, int width, int height)
    {
        var buffer = this.spanBuffer;
        var index = this.GetEntity().ComputeIndex(x, y);
        var source = this.GetStyleReference();
        var stride = this.GetEntity().GetDegree();

        if (this.rowInvariant)
        {
            if (this.copyDirect)
            {
                // The first row is read straight into the raster; each later row is an Array.Copy
                // of that first row, which is valid only because the source does not vary by row.
                source.ReadPixels(x, y, this.GetEntity().GetIndices(), index, width);
                var firstRow = index;
                while (--height > 0)
                {
                    index += stride;
                    Array.Copy(this.GetEntity().GetIndices(), firstRow, this.GetEntity().GetIndices(), index, width);
                }

                return;
            }

            // One read of width pixels serves as the source for every row's blend.
            source.ReadPixels(x, y, buffer, 0, width);
            var blend = this.opaqueBlend;
            do
            {
                blend(this.GetEntity().GetIndices(), index, buffer, 0, width, 255);
                index += stride;
            }
            while (--height > 0);
            return;
        }

        if (this.copyDirect)
        {
            do
            {
                // Each row is read into the raster at its own y, since the source varies by row.
                source.ReadPixels(x, y, this.GetEntity().GetIndices(), index, width);
                y++;
                index += stride;
            }
            while (--height > 0);
            return;
        }

        var blendFunction = this.opaqueBlend;
        do
        {
            // The scratch buffer is refilled for each row before blending at full alpha.
            source.ReadPixels(x, y, buffer, 0, width);
            blendFunction(this.GetEntity().GetIndices(), index, buffer, 0, width, 255);
            y++;
            index += stride;
        }
        while (--height > 0);
    }
}
