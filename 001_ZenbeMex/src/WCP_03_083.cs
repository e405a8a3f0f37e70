/*
 * Saves frameset frame data, converts public save-option enums to internal values, and reports
 * whether a flag store holds any nonzero value. The frame writer either passes the frame bytes,
 * under the frame's file name, to the object returned by u() when there is one, or writes them to
 * a file. Each converter maps one enum value to one result and throws on any value it does not
 * list.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Framesets;
using ZenbeMex.Saving;

internal class SharedInstanceHolder
{
    public SharedInstanceHolder()
    {
    }

    /// <summary>
    /// Instance is not constructed here; it takes whatever the static field BCS.t holds when this
    /// class is initialized.
    /// </summary>
    internal static readonly SharedInstanceHolder Instance = BCS.t;
}

internal sealed class FramesetFrameWriter : qCE
{
    internal FramesetFrameWriter(string folder, FCh callback) : base(folder, callback, string.Empty, string.Empty, YFP.O(-746545890), false, false)
    {
    }

    internal string SaveFrame(Frameset frameset)
    {
        // Only the last path segment of the URL is kept, e.g. "frames/top.htm" gives "top.htm",
        // and that same name is returned to the caller.
        string fileName = Path.GetFileName(frameset.FrameDefaultUrl);
        // When u() gives an object, the bytes go to it and nothing is written to disk.
        if (this.u() != null)
        {
            this.u().v(new gCh(YFP.O(-746338218), fileName, frameset.A()));
        }
        else
        {
            this.O();
            // File.Create overwrites an existing file of the same name.
            using (FileStream stream = File.Create(this.b(fileName)))
            {
                stream.Write(frameset.A(), 0, frameset.A().Length);
            }
        }

        return fileName;
    }
}

internal sealed class SaveOptionsConverter
{
    public SaveOptionsConverter()
    {
    }

    internal static Z2 ToMetafileMode(MetafileRenderingMode mode)
    {
        switch (mode)
        {
            case MetafileRenderingMode.VectorWithFallback:
                return Z2.d;
            case MetafileRenderingMode.Vector:
                return Z2.v;
            case MetafileRenderingMode.Bitmap:
                return Z2.c;
            default:
                // An undefined value cast to the enum lands here too, so callers get an exception
                // rather than a default mode.
                throw new ArgumentOutOfRangeException(YFP.O(-746178915));
        }
    }

    internal static v2 ToEmfPlusMode(EmfPlusDualRenderingMode mode)
    {
        switch (mode)
        {
            case EmfPlusDualRenderingMode.EmfPlusWithFallback:
                return v2.d;
            case EmfPlusDualRenderingMode.EmfPlus:
                return v2.v;
            case EmfPlusDualRenderingMode.Emf:
                return v2.c;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178944));
        }
    }

    internal static z8 ToFontFormat(ExportFontFormat format)
    {
        switch (format)
        {
            case ExportFontFormat.Woff:
                return z8.d;
            case ExportFontFormat.Ttf:
                return z8.v;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178933));
        }
    }

    internal static ZenbeMex.Fonts.FontEmbeddingUsagePermissions ToFontEmbeddingPermissions(Ok permissions)
    {
        switch (permissions)
        {
            case Ok.Editable:
                return ZenbeMex.Fonts.FontEmbeddingUsagePermissions.Editable;
            case Ok.Installable:
                return ZenbeMex.Fonts.FontEmbeddingUsagePermissions.Installable;
            case Ok.Restricted:
                // The public name Restricted differs from the target member RestrictedLicense.
                return ZenbeMex.Fonts.FontEmbeddingUsagePermissions.RestrictedLicense;
            case Ok.PrintAndPreview:
                return ZenbeMex.Fonts.FontEmbeddingUsagePermissions.PrintAndPreview;
            default:
                throw new ArgumentOutOfRangeException(YFP.O(-746178946));
        }
    }
}

internal class FlagStore : lCD
{
    public FlagStore(int first, int count, byte kind) : base(first, count, kind)
    {
    }

    public virtual bool HasNonZeroValue()
    {
        // A nonzero n alone settles the answer, so the array is not scanned.
        if (this.n != 0)
            return true;
        if (this.b != null)
        {
            // Only the first v entries are checked, from the end; a null entry counts as zero, and
            // a v of zero or less gives false.
            for (int i = this.v - 1; i >= 0; i--)
            {
                if (this.b[i] != null && this.b[i] != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
