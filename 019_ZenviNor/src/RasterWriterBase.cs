/*
 * Base for raster writers that hold a stream, a RasterCanvas and DicomExport settings, each
 * checked for null in the constructor. Subclasses implement the abstract bounds method and build
 * output from the protected helpers. RenderBytes encodes a canvas region through RasterExporter,
 * and RenderIndices reads raw pixels. The Write helpers send a tag pair and lengths to the stream.
 */
using System;
using System.IO;
using ZenviNor;

internal abstract class RasterWriterBase
{
    private Stream stream;

    private RasterCanvas renderer;

    private DicomExport settings;

    public abstract void __nbf22d352ad9ca62eb44abbf9(Rectangle bounds);

    protected RasterWriterBase(Stream stream, RasterCanvas renderer, DicomExport settings)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923661711));
        }
        if (renderer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923661754));
        }
        if (settings == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923661749));
        }
        SetStream(stream);
        SetRenderer(renderer);
        SetSettings(settings);
    }

    protected Stream GetStream()
    {
        return stream;
    }

    private void SetStream(Stream value)
    {
        stream = value;
    }

    protected RasterCanvas GetRenderer()
    {
        return renderer;
    }

    private void SetRenderer(RasterCanvas value)
    {
        renderer = value;
    }

    protected DicomExport GetSettings()
    {
        return settings;
    }

    private void SetSettings(DicomExport value)
    {
        settings = value;
    }

    protected byte[] RenderBytes(Rectangle bounds, ColorValue color)
    {
        return RasterExporter.Encode(GetRenderer(), bounds, color);
    }

    protected int[] RenderIndices(Rectangle bounds)
    {
        return GetRenderer().ReadPixels(bounds);
    }

    protected void WriteHeader(int length)
    {
        // The header is the fixed entry's two 16-bit words followed by a 32-bit length, eight
        // bytes in all.
        WriteShortPair(EntryTable5.Entry65534To57344);
        WriteInt32(length);
    }

    protected void WriteShortPair(HandleKey key)
    {
        // Only the first two bytes of each converted word are written, high word first, in the
        // byte order BitConverter uses on this machine.
        GetStream().Write(BitConverter.GetBytes(key.HighWord), 0, 2);
        GetStream().Write(BitConverter.GetBytes(key.LowWord), 0, 2);
    }

    protected void WriteInt32(int value)
    {
        // Writes all four bytes of the value in BitConverter's platform byte order.
        GetStream().Write(BitConverter.GetBytes(value), 0, 4);
    }
}
