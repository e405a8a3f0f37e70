using SelneNo.FileFormats.Wmf.Objects;
using System;

/// <summary>
/// Represents WMF META_CREATEPATTERNBRUSH record.
/// </summary>
internal sealed class PatternBrushRecordHandler : GraphicObjectRecordHandler
{
    /// <summary>
    /// Reads the specified WMF object from the stream.
    /// </summary>
    /// <param name="obj">The WMF object to read.</param>
    /// <param name="streamReader">The stream reader.</param>
    /// <param name="record">The binary record that contains the WMF object data.</param>
    /// <exception cref="System.ArgumentException">The obj must be of type WmfCreatePatternBrush</exception>
    public override void Apply(WmfObject obj, WmfReader streamReader, WmfRecord record)
    {
        WmfCreatePatternBrush pattern = obj as WmfCreatePatternBrush;
        if (pattern == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);

        base.Apply(obj, streamReader, record);
        WmfBitmap16Io.ReadBitmap16(pattern.Bitmap, streamReader, true);
        // Row bytes are width times bits per pixel, rounded up to a 16-bit word. For example,
        // width 10 at 1 bit gives (10+15)>>4<<1 = 2 bytes. The cast to long keeps the product from
        // overflowing int.
        long stride = (long)pattern.Bitmap.Width * pattern.Bitmap.BitsPixel + 15 >> 4 << 1;
        long height = pattern.Bitmap.Height;
        // Rejects negative sizes and any stride times height above int.MaxValue before the cast to
        // int below.
        if (stride < 0 || height < 0 || (height != 0 && stride > int.MaxValue / height))
            throw new System.IO.InvalidDataException("Invalid pattern brush bitmap size.");

        int patternSize = (int)(stride * height);

        // The 18 reserved bytes come before the pattern bits, matching the order Write uses.
        pattern.Reserved = streamReader.ReadBytes(18);
        pattern.Pattern = streamReader.ReadBytes(patternSize);
    }

    /// <summary>
    /// Writes the specified WMF object to the stream.
    /// </summary>
    /// <param name="obj">The WMF object to write.</param>
    /// <param name="writer">The stream writter.</param>
    /// <exception cref="System.ArgumentException">The obj must be of type WmfCreatePatternBrush</exception>
    public override void Write(WmfObject obj, BinaryStreamWriter writer)
    {
        WmfCreatePatternBrush pattern = obj as WmfCreatePatternBrush;
        if (pattern == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);

        WmfBitmap16Io.WriteBitmap16(pattern.Bitmap, writer);
        // 18 zero bytes are written when Reserved is null or the wrong length, so the pattern
        // always starts at the same offset.
        if ((pattern.Reserved != null) && (pattern.Reserved.Length == 18))
            writer.WriteBytes(pattern.Reserved);
        else
            writer.WriteBytes(new byte[18]);

        // Pattern is written as is, and its length is not checked against stride times height.
        writer.WriteBytes(pattern.Pattern);
    }
}
