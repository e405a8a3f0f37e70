/*
 * Picks a native visual that matches a requested CellStyle and returns the style the chosen visual
 * actually has, which may differ from the request. ReadContext loops over two lookups. First,
 * SelectConfig builds a PropertyId3 attribute list and turns its result into a visual through
 * NativeMethods.ahot. If that gives nothing, SelectVisual tries again with a second list. When
 * both fail, InfoAdvancer.blrx adjusts the request and the loop retries. ReadStyle then queries
 * each property of the found visual to build the returned CellStyle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class ContextReader
{
    public ContextReader()
    { }

    /// <summary>
    /// Returns the style the chosen visual really provides. Only the local request is passed to
    /// InfoAdvancer.blrx for adjustment. If blrx returns false while no visual has been found, a
    /// RenderException is thrown.
    /// </summary>
    public CellStyle ReadContext(CellStyle style, out IntPtr visual, out IntPtr config)
    {
        var request = new CellStyle(style);

        // The out parameters must be assigned before the loop reads them; visual is tested at the
        // next check even when SelectConfig returned zero.
        visual = IntPtr.Zero;
        config = IntPtr.Zero;

        var display = ContextAllocator.cotr();
        do
        {
            config = SelectConfig(request);
            if (config != IntPtr.Zero)
            {
                visual = NativeMethods.ahot(display, config);
            }

            if (visual == IntPtr.Zero)
            {
                visual = SelectVisual(request);
            }

            // A retry happens only when blrx returns true. This means the adjustments must
            // eventually produce a match or report false, or the loop never ends.
            if (visual == IntPtr.Zero && !InfoAdvancer.blrx(ref request))
            {
                throw new RenderException(StringTable.cgza(1246009456));
            }
        } while (visual == IntPtr.Zero);

        // The visual pointer is read as a NativeContext structure so that ReadStyle can query it
        // property by property.
        var info = (NativeContext)Marshal.PtrToStructure(visual, typeof(NativeContext));
        var result = ReadStyle(display, ref info);

        return result;
    }

    /// <summary>
    /// Reads each property of the chosen visual through NativeMethods.ahoq into a local, so the
    /// result reports what was granted rather than what was asked for.
    /// </summary>
    private static CellStyle ReadStyle(IntPtr display, ref NativeContext info)
    {
        int alpha;
        NativeMethods.ahoq(display, ref info, PropertyId3.AlphaSize, out alpha);

        int red;
        NativeMethods.ahoq(display, ref info, PropertyId3.RedSize, out red);

        int green;
        NativeMethods.ahoq(display, ref info, PropertyId3.GreenSize, out green);

        int blue;
        NativeMethods.ahoq(display, ref info, PropertyId3.BlueSize, out blue);

        int accumAlpha;
        NativeMethods.ahoq(display, ref info, PropertyId3.AccumAlphaSize, out accumAlpha);

        int accumRed;
        NativeMethods.ahoq(display, ref info, PropertyId3.AccumRedSize, out accumRed);

        int accumGreen;
        NativeMethods.ahoq(display, ref info, PropertyId3.AccumGreenSize, out accumGreen);

        int accumBlue;
        NativeMethods.ahoq(display, ref info, PropertyId3.AccumBlueSize, out accumBlue);

        int depth;
        NativeMethods.ahoq(display, ref info, PropertyId3.DepthSize, out depth);

        int stencil;
        NativeMethods.ahoq(display, ref info, PropertyId3.StencilSize, out stencil);

        int samples;
        NativeMethods.ahoq(display, ref info, PropertyId3.Samples, out samples);

        int buffers;
        NativeMethods.ahoq(display, ref info, PropertyId3.DoubleBuffer, out buffers);

        int stereo;
        NativeMethods.ahoq(display, ref info, PropertyId3.Stereo, out stereo);

        // The arguments mirror the request mapping used by both selectors: depth is compared with
        // GetColumn, stencil with GetRow, samples with GetSpacing, double buffering with GetWidth,
        // and stereo with IsBold. The reported DoubleBuffer value gets 1 added, so a reported 1
        // becomes width 2 and passes the GetWidth() > 1 test, while 0 becomes width 1.
        return new CellStyle(info.bxeb, new Color2(red, green, blue, alpha), depth, stencil, samples, new Color2(accumRed, accumGreen, accumBlue, accumAlpha), buffers + 1, stereo != 0);
    }

    /// <summary>
    /// Builds a flat list of key/value pairs from the style and returns the first matching config,
    /// or IntPtr.Zero when nothing matches or the entry point is missing.
    /// </summary>
    private unsafe IntPtr SelectConfig(CellStyle style)
    {
        Logger.emqi(StringTable.cgza(1246009420), style);

        var attributes = new List<int>();

        var color = style.GetForeground();
        // Color sizes are requested only when cxbt() is above zero. When cxbs() is false,
        // RenderType is also set to 1 before the four channel sizes.
        if (color.cxbt() > 0)
        {
            color = style.GetForeground();
            if (!color.cxbs())
            {
                attributes.Add((int) PropertyId3.RenderType);
                attributes.Add(1);
            }

            attributes.Add((int) PropertyId3.RedSize);
            attributes.Add(style.GetForeground().cxbo());

            attributes.Add((int) PropertyId3.GreenSize);
            attributes.Add(style.GetForeground().cxbp());

            attributes.Add((int) PropertyId3.BlueSize);
            attributes.Add(style.GetForeground().cxbq());

            attributes.Add((int) PropertyId3.AlphaSize);
            attributes.Add(style.GetForeground().cxbr());
        }

        if (style.GetColumn() > 0)
        {
            attributes.Add((int) PropertyId3.DepthSize);
            attributes.Add(style.GetColumn());
        }

        // A width of 0 or 1 leaves double buffering unspecified; only widths above 1 request it.
        if (style.GetWidth() > 1)
        {
            attributes.Add((int) PropertyId3.DoubleBuffer);
            attributes.Add(1);
        }

        if (style.GetRow() > 0)
        {
            attributes.Add((int) PropertyId3.StencilSize);
            attributes.Add(style.GetRow());
        }

        color = style.GetBackground();
        if (color.cxbt() > 0)
        {
            attributes.Add((int) PropertyId3.AccumAlphaSize);
            attributes.Add(style.GetBackground().cxbr());

            attributes.Add((int) PropertyId3.AccumBlueSize);
            attributes.Add(style.GetBackground().cxbq());

            attributes.Add((int) PropertyId3.AccumGreenSize);
            attributes.Add(style.GetBackground().cxbp());

            attributes.Add((int) PropertyId3.AccumRedSize);
            attributes.Add(style.GetBackground().cxbo());
        }

        // A spacing of 4, for example, adds SampleBuffers 1 followed by Samples 4.
        if (style.GetSpacing() > 0)
        {
            attributes.Add((int) PropertyId3.SampleBuffers);
            attributes.Add(1);

            attributes.Add((int) PropertyId3.Samples);
            attributes.Add(style.GetSpacing());
        }

        if (style.IsBold())
        {
            attributes.Add((int) PropertyId3.Stereo);
            attributes.Add(1);
        }

        // PropertyId3.None ends the list, so every pair must be added before it.
        attributes.Add((int) PropertyId3.None);
        var display = ContextAllocator.cotr();
        IntPtr config = IntPtr.Zero;
        int count;
        using (var scope = new HandleScope(display))
        {
            try
            {
                var screen = NativeBuffer2.estv(display);
                var root = NativeBuffer2.estk(display, screen);
                Logger.emqi(StringTable.cgza(1246009378), display, screen, root);
                Logger.emqk(StringTable.cgza(1246011377));

                // The count reported alongside the returned array decides whether the array is
                // read at all.
                var configs = NativeMethods.ahoq(display, screen, attributes.ToArray(), out count);
                // Only the first entry is used. It is read before the array pointer is passed to
                // NativeBuffer2.ests.
                if (count > 0 && configs != null)
                {
                    Logger.emqi(StringTable.cgza(1246011352), *configs);
                    config = *configs;

                    NativeBuffer2.ests((IntPtr) configs);
                }
                else
                {
                    Logger.emqk(StringTable.cgza(1246011322));
                }
            }
            catch (EntryPointNotFoundException)
            {
                Logger.emqk(StringTable.cgza(1246011295));
            }
        }

        return config;
    }

    /// <summary>
    /// Uses the same thresholds as SelectConfig, but Rgba, DoubleBuffer and Stereo are added as
    /// bare keys with no value after them, while the sizes and SampleBuffers stay as pairs.
    /// </summary>
    private IntPtr SelectVisual(CellStyle style)
    {
        Logger.emqi(StringTable.cgza(1246009420), style);
        var attributes = new List<int>();

        var color = style.GetForeground();
        if (color.cxbt() > 0)
        {
            color = style.GetForeground();
            if (!color.cxbs())
            {
                attributes.Add((int) PropertyId3.Rgba);
            }

            attributes.Add((int) PropertyId3.RedSize);
            attributes.Add(style.GetForeground().cxbo());

            attributes.Add((int) PropertyId3.GreenSize);
            attributes.Add(style.GetForeground().cxbp());

            attributes.Add((int) PropertyId3.BlueSize);
            attributes.Add(style.GetForeground().cxbq());

            attributes.Add((int) PropertyId3.AlphaSize);
            attributes.Add(style.GetForeground().cxbr());
        }

        if (style.GetColumn() > 0)
        {
            attributes.Add((int) PropertyId3.DepthSize);
            attributes.Add(style.GetColumn());
        }

        if (style.GetWidth() > 1)
        {
            attributes.Add((int) PropertyId3.DoubleBuffer);
        }

        if (style.GetRow() > 0)
        {
            attributes.Add((int) PropertyId3.StencilSize);
            attributes.Add(style.GetRow());
        }

        color = style.GetBackground();
        if (color.cxbt() > 0)
        {
            attributes.Add((int) PropertyId3.AccumAlphaSize);
            attributes.Add(style.GetBackground().cxbr());

            attributes.Add((int) PropertyId3.AccumBlueSize);
            attributes.Add(style.GetBackground().cxbq());

            attributes.Add((int) PropertyId3.AccumGreenSize);
            attributes.Add(style.GetBackground().cxbp());

            attributes.Add((int) PropertyId3.AccumRedSize);
            attributes.Add(style.GetBackground().cxbo());
        }

        if (style.GetSpacing() > 0)
        {
            attributes.Add((int) PropertyId3.SampleBuffers);
            attributes.Add(1);

            attributes.Add((int) PropertyId3.Samples);
            attributes.Add(style.GetSpacing());
        }

        if (style.IsBold())
        {
            attributes.Add((int) PropertyId3.Stereo);
        }

        attributes.Add((int) PropertyId3.None);

        Logger.emqk(StringTable.cgza(1246011247));

        var display = ContextAllocator.cotr();
        IntPtr visual;
        using (var scope = new HandleScope(display))
        {
            // A zero result here, together with a failed config lookup, makes ReadContext ask blrx
            // to adjust the request.
            visual = NativeMethods.ahoq(display, NativeBuffer2.estv(display), attributes.ToArray());
        }

        return visual;
    }
}
