/*
 * Draws records onto a System.Drawing Graphics with support for binary raster operations.
 * BeginDraw saves the transform and resets unset quality settings. DrawWithRasterOp updates the
 * clip and either draws directly or, for non-copy operations, renders into an offscreen bitmap and
 * combines it pixel by pixel with the state's bitmap. EndDraw restores the saved transform, so
 * BeginDraw and EndDraw must bracket each record because they share savedTransform.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class GdiRasterOpRenderer : qUK
{
    private GraphicsState savedState;

    private Matrix savedTransform;

    public GdiRasterOpRenderer(r1 owner)
        : base(owner)
    {
    }

    public GraphicsState GetSavedState()
    {
        return savedState;
    }

    public void SetSavedState(GraphicsState value)
    {
        savedState = value;
    }

    public override void BeginDraw(Record2 record, GraphicsState3 state)
    {
        Graphics g = state.d<Graphics>();
        savedTransform = g.Transform;
        // Only when the state is dirty, each quality setting that GetFontSource() leaves without a
        // value is reset to a fixed default; settings that have a value are left alone.
        if (state.isDirty)
        {
            if (!state.GetFontSource().jrc().HasValue)
            {
                g.SmoothingMode = SmoothingMode.None;
            }
            if (!state.GetFontSource().jqz().HasValue)
            {
                g.CompositingQuality = CompositingQuality.Default;
            }
            if (!state.GetFontSource().jra().HasValue)
            {
                g.InterpolationMode = InterpolationMode.Bilinear;
            }
            if (!state.GetFontSource().jrb().HasValue)
            {
                g.PixelOffsetMode = PixelOffsetMode.Default;
            }
        }
    }

    public override void EndDraw(Record2 record, GraphicsState3 state)
    {
        state.d<Graphics>().Transform = savedTransform;
    }

    public override void DrawWithRasterOp(Record2 record, GraphicsState3 state)
    {
        Graphics graphics = state.d<Graphics>();
        // When matrixDirty is set, the cloned context clip is mapped through the inverse of the
        // combined transform and applied. matrixDirty then stays true only if the gm.d call
        // returned true.
        bool clipChanged = gm.d(graphics, state.GetRegionFromContext(), state.GetCombinedTransform(), state.matrixDirty);
        if (state.matrixDirty)
        {
            Region region = state.GetClipRegionFromContext().Clone();
            Matrix matrix = state.GetCombinedTransform();
            matrix.Invert();
            region.Transform(matrix);
            gm.d(graphics, region);
            region.Dispose();
            state.matrixDirty = clipChanged;
        }
        if (state.GetRasterOperation() != Payload.R2_NOP)
        {
            // R2_NOP draws nothing. For other non-copy operations with a pen or brush, when
            // gnr.Invoke returns true, the state's bitmap is required for blending; every other
            // case draws directly through gnq.Invoke.
            if (state.GetRasterOperation() != Payload.R2_COPYPEN && (state.GetPen() != null || state.GetBrush() != null) && gnr.Invoke(record, state))
            {
                if (state.GetBitmap() == null)
                {
                    throw new NotSupportedException(ResourceCache.Lookup(596780523));
                }
                DrawBlended(record, graphics, state);
                return;
            }
            gnq.Invoke(record, state);
        }
    }

    private void DrawBlended(Record2 record, Graphics target, GraphicsState3 state)
    {
        int width = state.GetBitmap().Width;
        int height = state.GetBitmap().Height;
        // The target's graphics state is restored in finally, even when drawing or locking throws.
        GraphicsState gstate = target.Save();
        try
        {
            using Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clip = state.GetRegionFromContext().Clone();
                graphics.Transform = target.Transform;
                Graphics previousTarget = state.d<Graphics>();
                state.SetTarget(graphics);
                try
                {
                    gnq.Invoke(record, state);
                }
                finally
                {
                    state.SetTarget(previousTarget);
                }
            }
            BitmapData sourceData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData targetData = state.GetBitmap().LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            IntPtr sourceScan = sourceData.Scan0;
            IntPtr targetScan = targetData.Scan0;
            // Both bitmaps are locked as 32-bit ARGB at four bytes per pixel, so each row holds
            // exactly width ints and one copy of width * height ints covers the whole image.
            int pixelCount = width * height;
            int[] sourcePixels = new int[pixelCount];
            int[] targetPixels = new int[pixelCount];
            Marshal.Copy(sourceScan, sourcePixels, 0, pixelCount);
            Marshal.Copy(targetScan, targetPixels, 0, pixelCount);
            // Fallback colour for zero destination pixels, passed into BlendPixel.
            int background = state.GetFontSource().jqw().ToArgb();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int offset = y * width + x;
                    int sourcePixel = sourcePixels[offset];
                    int targetPixel = targetPixels[offset];
                    int blended = BlendPixel(sourcePixel, targetPixel, state.GetRasterOperation(), background);
                    targetPixels[offset] = blended;
                }
            }
            Marshal.Copy(targetPixels, 0, targetScan, pixelCount);
            bitmap.UnlockBits(sourceData);
            state.GetBitmap().UnlockBits(targetData);
        }
        finally
        {
            target.Restore(gstate);
        }
    }

    /// <summary>
    /// Applies a raster operation to one pair of ARGB pixels. A zero source pixel, such as one the
    /// offscreen drawing left blank, keeps the destination as it is. A zero destination is first
    /// replaced by the background, or by a fixed colour when the background is also zero. The
    /// bitwise results are ORed with -16777216, which sets the top alpha byte to 255: for XOR,
    /// source 0xFFFF0000 and destination 0xFF00FF00 give 0xFFFFFF00.
    /// </summary>
    internal static int BlendPixel(int source, int destination, Payload operation, int background)
    {
        if (source == 0 || operation == Payload.R2_NOP)
        {
            return destination;
        }
        destination = ((destination == 0) ? ((background != 0) ? background : 854796) : destination);
        uint result = (uint)source;
        switch (operation)
        {
            case Payload.R2_BLACK:
                // Fixed results here and for R2_WHITE ignore both inputs.
                result = 4278190080u;
                break;
            case Payload.R2_NOTMERGEPEN:
                result = (uint)(~(destination | source) | -16777216);
                break;
            case Payload.R2_MASKNOTPEN:
                result = (uint)(destination & ~source | -16777216);
                break;
            case Payload.R2_NOTCOPYPEN:
                result = (uint)(~source | -16777216);
                break;
            case Payload.R2_MASKPENNOT:
                result = (uint)(~destination & source | -16777216);
                break;
            case Payload.R2_NOT:
                result = (uint)(~destination | -16777216);
                break;
            case Payload.R2_XORPEN:
                result = (uint)(destination ^ source | -16777216);
                break;
            case Payload.R2_NOTMASKPEN:
                result = (uint)(~(destination & source) | -16777216);
                break;
            case Payload.R2_MASKPEN:
                result = (uint)(destination & source | -16777216);
                break;
            case Payload.R2_NOTXORPEN:
                result = (uint)(~(destination ^ source) | -16777216);
                break;
            case Payload.R2_NOP:
                result = (uint)destination;
                break;
            case Payload.R2_MERGENOTPEN:
                result = (uint)(destination | ~source | -16777216);
                break;
            // Copy returns the source unchanged, keeping its own alpha.
            case Payload.R2_COPYPEN:
                result = (uint)source;
                break;
            case Payload.R2_MERGEPENNOT:
                result = (uint)(~destination | source | -16777216);
                break;
            case Payload.R2_MERGEPEN:
                result = (uint)(destination | source | -16777216);
                break;
            case Payload.R2_WHITE:
                result = uint.MaxValue;
                break;
        }
        return (int)result;
    }
}
