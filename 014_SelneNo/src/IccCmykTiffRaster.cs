/*
 * Produces CMYK or CMYK-plus-alpha TIFF rows from ARGB ints, optionally through an ICC profile,
 * and appends them to the inherited buffer. The pixel layout is chosen by bitsPerPixel, where 40
 * selects the alpha variant. When a profile stream is set, colors are converted from the default
 * RGB profile to that profile; otherwise a plain conversion is used. The profile is exposed to
 * JSON as a byte array through the opted-in SerializableStream property.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
internal sealed class IccCmykTiffRaster : TiffRasterizerBase
{
    private Stream iccProfileStream;

    public IccCmykTiffRaster(TiffOptions options, int width, int height, int rowsPerStrip, StreamSource source)
        : base(options, width, height, rowsPerStrip, options.BitsPerPixel, source)
    {
        iccProfileStream = options.IccProfile;
    }

    [JsonProperty]
    protected byte[] SerializableStream
    {
        get
        {
            bool isEmpty = this.iccProfileStream == null;
            byte[] result;
            if (isEmpty)
            {
                result = null;
            }
            else
            {
                // The whole profile is read until the stream ends, and its length must fit in an
                // int.
                byte[] data = new byte[iccProfileStream.Length];
                long position = iccProfileStream.Position;
                iccProfileStream.Position = 0L;
                StreamHelpers2.ReadFully(iccProfileStream, data, 0, (int)iccProfileStream.Length);
                iccProfileStream.Position = position;
                result = data;
            }

            return result;
        }

        set
        {
            // A null value leaves any existing profile stream in place.
            bool hasValue = value != null;
            if (hasValue)
            {
                // After Write, the MemoryStream's position is at its end; the getter rewinds
                // before reading.
                this.iccProfileStream = new MemoryStream();
                iccProfileStream.Write(value, 0, value.Length);
            }
        }
    }

    private bool IsCmyka()
    {
        return bitsPerPixel == 40;
    }

    protected override void WriteRow(int[] row, int start, int length)
    {
        byte[] bytes;
        if (IsCmyka())
        {
            bytes = iccProfileStream == null
                ? CmykColorHelper.ToCmykaBytes(row, start, length)
                : CmykColorHelper.ToCmykaIccBytes(row, start, length, InvocationProfiles.GetDefaultRgbProfile().Stream, iccProfileStream);
        }
        else
        {
            bytes = iccProfileStream == null
                ? CmykColorHelper.ToCmykBytes(row, start, length)
                : CmykColorHelper.ToCmykIccBytes(row, start, length, InvocationProfiles.GetDefaultRgbProfile().Stream, iccProfileStream);
        }

        // Appends at bufferIndex; the buffer needs room for bytes.Length more bytes, or CopyTo
        // throws.
        bytes.CopyTo(buffer, bufferIndex);
        bufferIndex += bytes.Length;
    }

    protected override void WriteColorRow(ArgbPixelRow pixels, int start, int length)
    {
        // Copies the slice into a zero-based array so WriteRowChunk receives offset 0.
        int[] row = new int[length];
        int index = 0;
        // The loop runs from start up to start + length, so every entry of the array is
        // filled.
        for (int i = start; i < start + length; i++)
        {
            row[index++] = pixels[i];
        }

        WriteRowChunk(row, 0, row.Length);
    }
}
