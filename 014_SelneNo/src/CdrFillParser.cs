/*
 * Reads one fill record from a binary CDR stream and stores it as a CdrFill in the document's fill
 * table, keyed by the record's id. ProcessRecord reads the id and, for version 1300 and later, a
 * sub-type code. It then reads a fill-type code and switches on it: each branch skips
 * version-dependent padding and reads a solid color, a gradient with its stops, or tiled
 * image-fill parameters. Every Seek and read moves the reader's current position, so each step
 * must match the layout of its version band (below 600, 600, 900, 1300, 1400, 1600).
 * ProcessSpotColor skips marker-tagged spot color blocks before full-color fills, and after the
 * switch both colors are converted to ARGB through ColorConverter4 and assigned to the fill.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Parses fill records
/// </summary>
internal sealed class CdrFillParser : RecordProcessorBase
{
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader properties, CdrObject obj, int i)
    {
        // Any other object type returns before a single byte is read, so the stream stays where it
        // was.
        var cdrFill = obj as CdrFill;
        if (cdrFill == null)
            return;

        short ibViewPoint;
        // The record id comes first in every version and later becomes the key in Document.Fills.
        int id = reader.ReadInt32();
        // Read only for version 1300 and later; the branches below compare fillType with 148,
        // 140 or 398.
        short fillType = 0;

        // From version 1300 the header holds 8 more bytes before the fill-type code: 4 skipped,
        // the 2-byte sub-type code, then 2 skipped.
        if (properties.Version >= 1300)
        {
            reader.GetStream().Seek(4, SeekOrigin.Current);
            fillType = reader.ReadInt16();
            reader.GetStream().Seek(2, SeekOrigin.Current);
        }
        // ibViewPoint holds the fill-type code that the switch below and cdrFill.FillType both
        // use.
        ibViewPoint = reader.ReadInt16();

        // Both colors start as new CdrColor, the gradient as an empty CdrGradient and imageFill as
        // null. A branch that does not set one keeps its default, and a code with no matching case
        // reads nothing more and stores all defaults.
        CdrColor cdrColor1 = new CdrColor(), cdrColor2 = new CdrColor();
        CdrImageFill imageFill = null;
        CdrGradient gradient = new CdrGradient();
        // A code outside 0..11 is treated as code 1 and 15 bytes are skipped; for example, both -3
        // and 40 become 1.
        if (ibViewPoint < 0 || ibViewPoint > 11)
        {
            ibViewPoint = 1;
            reader.GetStream().Seek(15, SeekOrigin.Current);
        }

        switch ((CdrFillType)ibViewPoint)
        {
            // Solid fill: 13 bytes of padding from version 1300, otherwise 2 bytes, then one color
            // whose layout ReadColor picks by version.
            case CdrFillType.cftUniform:
                reader.GetStream().Seek(properties.Version >= 1300 ? 13 : 2, SeekOrigin.Current);
                cdrColor1 = reader.ReadColor(properties.Version);
                break;

            // Gradient fill: 8 or 2 bytes of padding, then the gradient type byte.
            case CdrFillType.cftFountain:
                reader.GetStream().Seek(properties.Version >= 1300 ? 8 : 2, SeekOrigin.Current);
                gradient.Type = reader.ReadByteValue();
                // The edge offset field differs by version band. From 1300 it is 17 skipped bytes
                // then a 16-bit value, from 600 it is 19 skipped bytes then a 32-bit value, and
                // below 600 it is 11 skipped bytes then a 16-bit value.
                if (properties.Version >= 1300)
                {
                    reader.GetStream().Seek(17, SeekOrigin.Current);
                    gradient.EdgeOffset = reader.ReadInt16();
                }
                else if (properties.Version >= 600)
                {
                    reader.GetStream().Seek(19, SeekOrigin.Current);
                    gradient.EdgeOffset = reader.ReadInt32();
                }
                else
                {
                    reader.GetStream().Seek(11, SeekOrigin.Current);
                    gradient.EdgeOffset = reader.ReadInt16();
                }
                // The angle and center offsets are read with widths chosen by properties.BitDepth.
                gradient.Angle = reader.ReadAngle(properties.BitDepth);
                gradient.CenterXOffset = reader.ReadIntByWidth(properties.BitDepth);
                gradient.CenterYOffset = reader.ReadIntByWidth(properties.BitDepth);

                if (properties.Version >= 600)
                    reader.GetStream().Seek(2, SeekOrigin.Current);       // skip 2 bytes in V6
                gradient.Mode = (byte)reader.ReadIntByWidthCompat(properties.BitDepth);
                // The midpoint byte is a percentage turned into a fraction; for example, 50
                // becomes 0.5.
                gradient.MidPoint = (reader.ReadByteValue() / 100d);

                //one byte skip
                reader.GetStream().Seek(1, SeekOrigin.Current);

                // The stop count is narrowed to short, and a zero or negative count adds no stops.
                short cnt = (short)reader.ReadIntByWidthCompat(properties.BitDepth);
                if (properties.Version >= 1300)
                {
                    reader.GetStream().Seek(3, SeekOrigin.Current);
                }

                for (int x = 0; x < cnt; x++)
                {
                    var gradientStop = new CdrGradientStop();
                    gradientStop.Color = reader.ReadColor(properties.Version);
                   
                    // Each stop color is converted to ARGB here because the conversion at the end
                    // of ProcessRecord covers only Color1 and Color2.
                    gradientStop.Color.RgbColorValue = ColorConverter4.ConvertColorToArgb(gradientStop.Color , properties.GetStreamContainers()); 

                    // Padding between a stop's color and its offset is 26 bytes from 1400, 5 bytes
                    // for 1300 to 1399, and none before 1300.
                    if (properties.Version >= 1400)
                        reader.GetStream().Seek(26, SeekOrigin.Current);
                    else if (properties.Version >= 1300)
                        reader.GetStream().Seek(5, SeekOrigin.Current);
                    // Only the low 16 bits are kept and then divided by 100; for example, a raw
                    // 0x00010032 keeps 0x32 = 50 and becomes 0.5.
                    gradientStop.Offset = ((reader.ReadIntByWidthCompat(properties.BitDepth) & 0xFFFF) / 100d);

                    //skip 3 bytes at the end (data separator)
                    if (properties.Version >= 1300)
                    {
                        reader.GetStream().Seek(3, SeekOrigin.Current);
                    }

                    // Stops are added in file order.
                    gradient.Stops.Add(gradientStop);
                }
                break;

            // Both bitmap codes share one layout: after the padding come an int32 that is passed
            // as the first CdrImageFill argument, then the tile width and height.
            case CdrFillType.cftBitmap:
            case CdrFillType.cftFullColorBitmapPattern:
                {
                    if (properties.Version >= 1300)
                    {
                        reader.GetStream().Seek(8, SeekOrigin.Current);
                    }
                    else
                    {
                        reader.GetStream().Seek(2, SeekOrigin.Current);
                    }

                    var argb = reader.ReadInt32();
                    var rawWidth = reader.ReadIntByWidth(properties.BitDepth);
                    var rawHeight = reader.ReadIntByWidth(properties.BitDepth);
                    double rawOffsetX = 0, rawOffsetY = 0;
                    // Before version 900 the tile offsets are two 16-bit values in hundredths, so
                    // 2500 becomes 25.0. From 900 these 4 bytes are skipped and the offsets stay
                    // 0.
                    if (properties.Version < 900)
                    {
                        rawOffsetX = reader.ReadInt16() / 100d;
                        rawOffsetY = reader.ReadInt16() / 100d;
                    }
                    else
                    {
                        reader.GetStream().Seek(4, SeekOrigin.Current);
                    }
                    // Rotation is also stored in hundredths, so 4500 becomes 45.0.
                    double rawRotationAngle = reader.ReadInt16() / 100d;
                    var options = reader.ReadByteValue();//Options (PixelsPerInch, Smoothing, tiling)

                    // Sizes are divided by 1000 below version 600 and by 254000 from 600 on; for
                    // example, a raw 508000 gives 2.0.
                    double width = rawWidth / (properties.Version < 600 ? 1000d : 254000d);
                    double height = rawHeight / (properties.Version < 600 ? 1000d : 254000d);
                    bool pixels = false;
                    // Bit 2 of options (mask 4) marks pixel sizes, honored only below version 900.
                    // Width is then raw/100, so 6400 gives 64.
                    if ((options & (1 << 2)) != 0 && properties.Version < 900)
                    {
                        pixels = true;
                        width = rawWidth / 100d;
                        height = rawHeight / 100d;
                    }

                    // The first color follows 6 bytes of padding from 1300, otherwise 1 byte.
                    reader.GetStream().Seek(properties.Version >= 1300 ? 6 : 1, SeekOrigin.Current);
                    cdrColor1 = reader.ReadColor(properties.Version);

                    // From 1300 the gap before the second color depends on the sub-type: 31 bytes
                    // for 148, or for 140 from version 1600, and 10 bytes otherwise. Below 1300
                    // the second color follows directly.
                    if (properties.Version >= 1300)
                    {
                        if ((fillType == 148) || (properties.Version >= 1600 && fillType == 140))
                        {
                            reader.GetStream().Seek(31, SeekOrigin.Current);
                        }
                        else
                        {
                            reader.GetStream().Seek(10, SeekOrigin.Current);
                        }
                    }
                    cdrColor2 = reader.ReadColor(properties.Version);
                    imageFill = new CdrImageFill(argb, width, height, pixels, rawOffsetX, rawOffsetY, rawRotationAngle, options);
                    break;
                }

            // Two-color fill. Files below version 600 have their code replaced with 10, and that
            // is the value cdrFill.FillType receives.
            case CdrFillType.cftTwoColor://Two color
                {
                    if (properties.Version < 600)
                    {
                        ibViewPoint = 10;
                    }

                    reader.GetStream().Seek(2, SeekOrigin.Current);
                    var argb = reader.ReadIntByWidthCompat(properties.BitDepth);

                    // Extra padding before the sizes is 26 bytes from 1600, 2 bytes for 1300 to
                    // 1599, and none below 1300.
                    if (properties.Version >= 1600)
                        reader.GetStream().Seek(26, SeekOrigin.Current);
                    else if (properties.Version >= 1300)
                        reader.GetStream().Seek(2, SeekOrigin.Current);

                    var rawWidth = reader.ReadIntByWidthCompat(properties.BitDepth);
                    var rawHeight = reader.ReadIntByWidthCompat(properties.BitDepth);
                    double rawOffsetX = 0, rawOffsetY = 0;
                    if (properties.Version < 900)
                    {
                        rawOffsetX = reader.ReadInt16() / 100d;
                        rawOffsetY = reader.ReadInt16() / 100d;
                    }
                    else
                    {
                        reader.GetStream().Seek(4, SeekOrigin.Current);
                    }
                    double rawRotationAngle = reader.ReadInt16() / 100d;
                    var options = reader.ReadByteValue();//Options (PixelsPerInch, Smoothing, tiling)

                    double width = rawWidth / (properties.Version < 600 ? 1000d : 254000d);
                    double height = rawHeight / (properties.Version < 600 ? 1000d : 254000d);

                    bool pixels = false;
                    if ((options & (1 << 2)) != 0 && properties.Version < 900)
                    {
                        pixels = true;
                        width = rawWidth / 100d;
                        height = rawHeight / 100d;
                    }

                    // From version 600 the value read first is replaced by one read after 17 bytes
                    // (1300+) or 21 bytes of padding. Below 600 the first value is kept.
                    reader.GetStream().Seek(properties.Version >= 1300 ? 17 : 21, SeekOrigin.Current);

                    if (properties.Version >= 600)
                        argb = reader.ReadIntByWidthCompat(properties.BitDepth);

                    imageFill = new CdrImageFill(argb, width, height, pixels, rawOffsetX, rawOffsetY, rawRotationAngle, options);
                    break;
                }

            // The full-color fill uses the same size, offset, rotation and options layout as the
            // two-color branch.
            case CdrFillType.cftFullColor:
                {
                    // From 1300 the spot color blocks are skipped first. ProcessSpotColor leaves
                    // the stream at the first non-marker header, and the extra -4 seek starts the
                    // next read 4 bytes before that header.
                    if (properties.Version >= 1300)
                    {
                        ProcessSpotColor(properties, reader);
                        //Spot color data are mixed in record type 10
                        if (properties.Version >= 1300)
                            reader.GetStream().Seek(-4, SeekOrigin.Current);
                    }
                    else
                        reader.GetStream().Seek(2, SeekOrigin.Current);
                    var argb = reader.ReadIntByWidthCompat(properties.BitDepth);
                    var rawWidth = reader.ReadIntByWidthCompat(properties.BitDepth);
                    var rawHeight = reader.ReadIntByWidthCompat(properties.BitDepth);
                    double rawOffsetX = 0, rawOffsetY = 0;
                    if (properties.Version < 900)
                    {
                        rawOffsetX = reader.ReadInt16() / 100d;
                        rawOffsetY = reader.ReadInt16() / 100d;
                    }
                    else
                    {
                        reader.GetStream().Seek(4, SeekOrigin.Current);
                    }
                    double rawRotationAngle = reader.ReadInt16() / 100d;
                    var options = reader.ReadByteValue();//Options (PixelsPerInch, Smoothing, tiling)

                    double width = rawWidth / (properties.Version < 600 ? 1000d : 254000d);
                    double height = rawHeight / (properties.Version < 600 ? 1000d : 254000d);

                    bool pixels = false;
                    if ((options & (1 << 2)) != 0 && properties.Version < 900)
                    {
                        pixels = true;
                        width = rawWidth / 100d;
                        height = rawHeight / 100d;
                    }

                    reader.GetStream().Seek(properties.Version >= 1300 ? 17 : 21, SeekOrigin.Current);

                    if (properties.Version >= 600)
                        argb = reader.ReadIntByWidthCompat(properties.BitDepth);

                    imageFill = new CdrImageFill(argb, width, height, pixels, rawOffsetX, rawOffsetY, rawRotationAngle, options);
                    break;
                }

            // Two-color pattern. Below version 600 the code is replaced with 10 and only the int32
            // is read.
            case CdrFillType.cftTwoColorPattern:
                {
                    if (properties.Version < 600)
                    {
                        ibViewPoint = 10;
                    }

                    // From 1300 the padding is 36 bytes for sub-type 398 and 1 byte otherwise;
                    // below 1300 it is 2 bytes.
                    if (properties.Version >= 1300)
                        reader.GetStream().Seek(fillType == 398 ? 36 : 1, SeekOrigin.Current);
                    else
                        reader.GetStream().Seek(2, SeekOrigin.Current);

                    var argb = reader.ReadInt32();
                    // These defaults apply below version 600: a 1 by 1 tile in pixels with zero
                    // offsets, rotation and options.
                    double width = 1, height = 1;
                    bool pixels = true;
                    double rawOffsetX = 0, rawOffsetY = 0, rawRotationAngle = 0;
                    byte options = 0;
                    if (properties.Version >= 600)
                    {
                        var rawWidth = reader.ReadIntByWidthCompat(properties.BitDepth);
                        var rawHeight = reader.ReadIntByWidthCompat(properties.BitDepth);
                        if (properties.Version < 900)
                        {
                            rawOffsetX = reader.ReadInt16() / 100d;
                            rawOffsetY = reader.ReadInt16() / 100d;
                        }
                        else
                        {
                            reader.GetStream().Seek(4, SeekOrigin.Current);
                        }
                        rawRotationAngle = reader.ReadInt16() / 100d;
                        options = reader.ReadByteValue();//Options (PixelsPerInch, Smoothing, tiling)

                        // The version is at least 600 here, so sizes always use the 254000 divisor
                        // unless the pixel bit applies below 900.
                        width = rawWidth / 254000d;
                        height = rawHeight / 254000d;
                        pixels = false;
                        if ((options & (1 << 2)) != 0 && properties.Version < 900)
                        {
                            pixels = true;
                            width = rawWidth / 100d;
                            height = rawHeight / 100d;
                        }

                        reader.GetStream().Seek(properties.Version >= 1300 ? 17 : 21, SeekOrigin.Current);
                        // As in the other tiled branches, the int32 read first is replaced by this
                        // later value.
                        argb = reader.ReadIntByWidthCompat(properties.BitDepth);
                    }

                    imageFill = new CdrImageFill(argb, width, height, pixels, rawOffsetX, rawOffsetY, rawRotationAngle, options);
                    break;
                }
        }

        // The stored FillType comes from ibViewPoint after any reassignment above (1 for
        // out-of-range codes, 10 for old two-color types), not from the raw code.
        cdrFill.Id = id;
        cdrFill.FillType = (CdrFillType)ibViewPoint;
        cdrFill.Color1 = cdrColor1;
        cdrFill.Color1.RgbColorValue = ColorConverter4.ConvertColorToArgb(cdrColor1, properties.GetStreamContainers());
        cdrFill.Color2 = cdrColor2;
        cdrFill.Color2.RgbColorValue = ColorConverter4.ConvertColorToArgb(cdrColor2, properties.GetStreamContainers());
        cdrFill.Gradient = gradient;
        cdrFill.ImageFill = imageFill;
        // Fills are keyed by the id read at the start of the record.
        properties.Document.Fills.Add(id, cdrFill);
    }

    // Skip spot color data to fill properties
    private void ProcessSpotColor(CdrReader properties, CdrBinaryReader reader)
    {
        // Only version 1300 and later contain these blocks; older streams are left untouched.
        if (properties.Version < 1300)
            return;
        bool contin = false;
        while (!contin)
        {
            // Each pass reads a 4-byte header. 0x0514 is followed by 4 bytes to skip, 0x0640 by an
            // int32 size and that many bytes, and any other value ends the loop.
            int hdr = reader.ReadInt32();
            if (hdr == 0x0514)
            {
                // Skip data separator
                reader.GetStream().Seek(4, SeekOrigin.Current);
                continue;
            }
            if (hdr == 0x0640)
            {
                // Skip sporadic spot color data: Type 1600-sized chunk
                int subchunkSize = reader.ReadInt32();
                // For example, a size of 20 moves the position 20 bytes past the size field.
                reader.GetStream().Seek(subchunkSize, SeekOrigin.Current);
                continue;
            }
            // The reader steps back over the unrecognized header so the caller's reads start at
            // it.
            reader.GetStream().Seek(-4, SeekOrigin.Current);
            contin = true;
        }
    }
}
