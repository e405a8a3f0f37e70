/*
 * Finds a native framebuffer configuration that matches a requested mode, then reads back what was
 * actually granted. LoadRecord first tries CreateHandle, which chooses a config and asks for its
 * visual. Failing that, it tries CreateFallbackHandle, which chooses a visual directly. If both
 * fail, ReflectionBridge.ResetLayoutState rewrites the request and the loop repeats. ReadRecord
 * then queries each attribute of the chosen record and builds the resulting CodeResult.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class HandleFactory
{
    /// <summary>
    /// The request is copied into state, so it is the copy that ResetLayoutState changes between
    /// attempts. Both out values are reset before the first try.
    /// </summary>
    public CodeResult LoadRecord(CodeResult request, out nint record, out nint handle)
    {
        var state = new CodeResult(request);

        record = IntPtr.Zero;
        handle = IntPtr.Zero;
        var display = NativeMethods4.GetDisplay();
        do
        {
            handle = CreateHandle(state);
            if (handle != IntPtr.Zero)
            {
                record = NativeMethods5.GetVisualFromConfig(display, handle);
            }

            if (record == IntPtr.Zero)
            {
                record = CreateFallbackHandle(state);
            }

            // The loop ends only once a record is found. If ResetLayoutState returns false while
            // record is still zero, an exception is thrown instead of retrying forever.
            if (record == IntPtr.Zero && !ReflectionBridge.ResetLayoutState(ref state))
            {
                throw new DocumentProcessingException2(StringTable2.Lookup(-2077916613));
            }
        } while (record == IntPtr.Zero);

        // The native record is copied into a managed SnapshotRecord so that ReadRecord can pass it
        // by reference to each query.
        var snapshot = (SnapshotRecord)Marshal.PtrToStructure(record, typeof(SnapshotRecord));
        CodeResult result = ReadRecord(display, ref snapshot);
        return result;
    }

    private static CodeResult ReadRecord(nint display, ref SnapshotRecord record)
    {
        NativeMethods5.GetConfig(display, ref record, PropertyId.AlphaSize, out int alpha);
        NativeMethods5.GetConfig(display, ref record, PropertyId.RedSize, out int red);
        NativeMethods5.GetConfig(display, ref record, PropertyId.GreenSize, out int green);
        NativeMethods5.GetConfig(display, ref record, PropertyId.BlueSize, out int blue);
        NativeMethods5.GetConfig(display, ref record, PropertyId.AccumAlphaSize, out int accumAlpha);
        NativeMethods5.GetConfig(display, ref record, PropertyId.AccumRedSize, out int accumRed);
        NativeMethods5.GetConfig(display, ref record, PropertyId.AccumGreenSize, out int accumGreen);
        NativeMethods5.GetConfig(display, ref record, PropertyId.AccumBlueSize, out int accumBlue);
        NativeMethods5.GetConfig(display, ref record, PropertyId.DepthSize, out int depth);
        NativeMethods5.GetConfig(display, ref record, PropertyId.StencilSize, out int stencil);
        NativeMethods5.GetConfig(display, ref record, PropertyId.Samples, out int samples);
        NativeMethods5.GetConfig(display, ref record, PropertyId.DoubleBuffer, out int buffers);
        NativeMethods5.GetConfig(display, ref record, PropertyId.Stereo, out int stereo);
        // The double-buffer flag reads as 0 or 1, so adding 1 turns it into a buffer count of 1 or
        // 2. Any nonzero stereo value counts as stereo.
        return new CodeResult(record.Parent, new CodeRequest(red, green, blue, alpha), depth, stencil, samples,
            new CodeRequest(accumRed, accumGreen, accumBlue, accumAlpha),
            buffers + 1, stereo != 0);
    }

    private unsafe nint CreateHandle(CodeResult mode)
    {
        Logger.Log(StringTable2.Lookup(-2077916585), mode);
        // The attributes form key-value pairs, and each section is added only when the mode asks
        // for a nonzero amount.
        var attributes = new List<int>();
        CodeRequest color = mode.GetColorFormat();
        if (color.GetBitsPerPixel() > 0)
        {
            if (!color.IsIndexed())
            {
                // An extra pair is added only for non-indexed color.
                attributes.Add(32785);
                attributes.Add(1);
            }

            attributes.Add((int)PropertyId.RedSize);
            attributes.Add(color.GetRed());
            attributes.Add((int)PropertyId.GreenSize);
            attributes.Add(color.GetGreen());
            attributes.Add((int)PropertyId.BlueSize);
            attributes.Add(color.GetBlue());
            attributes.Add((int)PropertyId.AlphaSize);
            attributes.Add(color.GetAlpha());
        }

        if (mode.GetDepth() > 0)
        {
            attributes.Add((int)PropertyId.DepthSize);
            attributes.Add(mode.GetDepth());
        }

        // Only a mode with more than one buffer requests double buffering.
        if (mode.GetBuffers() > 1)
        {
            attributes.Add((int)PropertyId.DoubleBuffer);
            attributes.Add(1);
        }

        if (mode.GetStencil() > 0)
        {
            attributes.Add((int)PropertyId.StencilSize);
            attributes.Add(mode.GetStencil());
        }

        CodeRequest accum = mode.GetAccumulatorFormat();
        if (accum.GetBitsPerPixel() > 0)
        {
            attributes.Add((int)PropertyId.AccumAlphaSize);
            attributes.Add(accum.GetAlpha());
            attributes.Add((int)PropertyId.AccumBlueSize);
            attributes.Add(accum.GetBlue());
            attributes.Add((int)PropertyId.AccumGreenSize);
            attributes.Add(accum.GetGreen());
            attributes.Add((int)PropertyId.AccumRedSize);
            attributes.Add(accum.GetRed());
        }

        if (mode.GetSamples() > 0)
        {
            // A requested sample count adds two pairs, an extra key set to 1 followed by the
            // sample count.
            attributes.Add(100000);
            attributes.Add(1);
            attributes.Add((int)PropertyId.Samples);
            attributes.Add(mode.GetSamples());
        }

        if (mode.IsStereo())
        {
            attributes.Add((int)PropertyId.Stereo);
            attributes.Add(1);
        }

        // A trailing 0 terminates the list for the native call.
        attributes.Add(0);
        nint display = NativeMethods4.GetDisplay();
        nint* configs;
        int screen;
        nint config = IntPtr.Zero;
        nint root;
        int count;

        // The handle is disposed in finally, so it is released on success, on an empty result and
        // on a missing entry point alike.
        var lockHandle = new NativeHandle(display);
        try
        {
            screen = HandleUtility.GetDefaultScreen(display);
            root = HandleUtility.GetRootWindow(display, screen);
            Logger.Log(StringTable2.Lookup(-2077916555), display, screen, root);

            Logger.LogWarning(StringTable2.Lookup(-2077916540));
            configs = NativeMethods5.ChooseConfig(display, screen, attributes.ToArray(), out count);
            // Only the first returned config is used, and the array is freed once it has been
            // read. With no match, config stays zero so LoadRecord moves to the fallback.
            if (count > 0 && configs != null)
            {
                Logger.Log(StringTable2.Lookup(-2077916509), *configs);
                config = *configs;
                HandleUtility.Free((nint)configs);
            }
            else
            {
                Logger.LogWarning(StringTable2.Lookup(-2077916467));
            }
        }
        catch (EntryPointNotFoundException)
        {
            // A missing native entry point is logged rather than thrown. Config stays zero, so
            // LoadRecord tries the fallback.
            Logger.LogWarning(StringTable2.Lookup(-2077916446));
        }
        finally
        {
            lockHandle.Dispose();
        }

        return config;
    }

    /// <summary>
    /// Builds the same requests as CreateHandle for ChooseVisual. Here non-indexed color adds a
    /// single key 4.
    /// </summary>
    private nint CreateFallbackHandle(CodeResult mode)
    {
        Logger.Log(StringTable2.Lookup(-2077916585), mode);
        var attributes = new List<int>();
        CodeRequest color = mode.GetColorFormat();
        if (color.GetBitsPerPixel() > 0)
        {
            if (!color.IsIndexed())
            {
                attributes.Add(4);
            }

            attributes.Add((int)PropertyId.RedSize);
            attributes.Add(color.GetRed());
            attributes.Add((int)PropertyId.GreenSize);
            attributes.Add(color.GetGreen());
            attributes.Add((int)PropertyId.BlueSize);
            attributes.Add(color.GetBlue());
            attributes.Add((int)PropertyId.AlphaSize);
            attributes.Add(color.GetAlpha());
        }

        if (mode.GetDepth() > 0)
        {
            attributes.Add((int)PropertyId.DepthSize);
            attributes.Add(mode.GetDepth());
        }

        if (mode.GetBuffers() > 1)
        {
            // Double buffering and stereo are added as bare keys with no value, unlike
            // CreateHandle, which pairs them with 1.
            attributes.Add((int)PropertyId.DoubleBuffer);
        }

        if (mode.GetStencil() > 0)
        {
            attributes.Add((int)PropertyId.StencilSize);
            attributes.Add(mode.GetStencil());
        }

        CodeRequest accum = mode.GetAccumulatorFormat();
        if (accum.GetBitsPerPixel() > 0)
        {
            attributes.Add((int)PropertyId.AccumAlphaSize);
            attributes.Add(accum.GetAlpha());
            attributes.Add((int)PropertyId.AccumBlueSize);
            attributes.Add(accum.GetBlue());
            attributes.Add((int)PropertyId.AccumGreenSize);
            attributes.Add(accum.GetGreen());
            attributes.Add((int)PropertyId.AccumRedSize);
            attributes.Add(accum.GetRed());
        }

        if (mode.GetSamples() > 0)
        {
            attributes.Add(100000);
            attributes.Add(1);
            attributes.Add((int)PropertyId.Samples);
            attributes.Add(mode.GetSamples());
        }

        if (mode.IsStereo())
        {
            attributes.Add((int)PropertyId.Stereo);
        }

        attributes.Add(0);

        Logger.LogWarning(StringTable2.Lookup(-2077915854));

        nint display = NativeMethods4.GetDisplay();
        nint visual;
        // The handle from the using statement is disposed right after ChooseVisual returns, even
        // if the call throws.
        using (new NativeHandle(display))
        {
            visual = NativeMethods5.ChooseVisual(display, HandleUtility.GetDefaultScreen(display), attributes.ToArray());
        }

        return visual;
    }
}
