/// <summary>
/// Converts entity type codes to and from text names, reads and writes a bitmap info header, builds
/// color palettes from raster canvases, and serializes shape records and index blocks. Each palette
/// builder is an IRegionFiller: a canvas's Draw hands it pixel arrays through FillRegion, the
/// filler accumulates state across calls, and its BuildPalette turns that state into entries, so
/// every region must be drawn before BuildPalette runs. The record serializer writes fields in the
/// same order it reads them, and bit 1 of the background flags picks which payload format follows.
/// CachedCountProvider reports a live source's count, falling back to a stored value when it has no
/// source.
/// </summary>
internal sealed class FormatNameConverter : EnumConverterBase<EntityTypeCode2>
{
    /// <summary>
    /// Each listed member maps to a resource string, and any other value throws ArgumentException.
    /// TryParse compares its lowered input against these same resource strings, so a name produced
    /// here parses back only if that string is already lower case.
    /// </summary>
    public override string Encode(EntityTypeCode2 value)
    {
        return value switch
        {
            EntityTypeCode2.HELIX => ResourceStrings2.GetString(-923523381),
            EntityTypeCode2.ELLIPSE => ResourceStrings2.GetString(-923523362),
            EntityTypeCode2.GUID => ResourceStrings2.GetString(-923523422),
            EntityTypeCode2.MLINE => ResourceStrings2.GetString(-923523406),
            EntityTypeCode2.LINE => ResourceStrings2.GetString(-923523441),
            EntityTypeCode2.GEODATA => ResourceStrings2.GetString(-923523438),
            EntityTypeCode2.PDFUNDERLAY => ResourceStrings2.GetString(-923523484),
            EntityTypeCode2.TEXT => ResourceStrings2.GetString(-923523480),
            EntityTypeCode2.CIRCLE => ResourceStrings2.GetString(-923523515),
            EntityTypeCode2.IMAGE => ResourceStrings2.GetString(-923523489),
            EntityTypeCode2.POINT => ResourceStrings2.GetString(-923523530),
            EntityTypeCode2._3DLINE => ResourceStrings2.GetString(-923523571),
            EntityTypeCode2.ATTDEF => ResourceStrings2.GetString(-923523555),
            EntityTypeCode2.ARC => ResourceStrings2.GetString(-923523084),
            EntityTypeCode2.INSERT => ResourceStrings2.GetString(-923523135),
            EntityTypeCode2.OLE2FRAME => ResourceStrings2.GetString(-923523120),
            EntityTypeCode2.POLYLINE => ResourceStrings2.GetString(-923523156),
            EntityTypeCode2.ENDSEC => ResourceStrings2.GetString(-923523151),
            EntityTypeCode2.TRIB => ResourceStrings2.GetString(-923523199),
            EntityTypeCode2.SPLINE => ResourceStrings2.GetString(-923523183),
            EntityTypeCode2._3DFACE => ResourceStrings2.GetString(-923523221),
            EntityTypeCode2.SOLID => ResourceStrings2.GetString(-923523259),
            EntityTypeCode2.SEQEND => ResourceStrings2.GetString(-923523254),
            EntityTypeCode2.FILLEDHATCH => ResourceStrings2.GetString(-923326288),
            _ => throw new System.ArgumentException(ResourceStrings2.GetString(-923334613)),
        };
    }

    /// <summary>
    /// Matching ignores case because the input is lowered first, using the current culture's rules.
    /// The hash only narrows the search to one candidate. The string comparison inside each case
    /// confirms the match, because different strings can share a hash. A null name throws
    /// NullReferenceException at ToLower.
    /// </summary>
    public override bool TryParse(string name, out EntityTypeCode2 result)
    {
        string lowered = name.ToLower();
        // Each case checks the same resource string that Encode uses for its member, and the 24
        // cases cover the same 24 members that Encode lists.
        switch (Fnv1aHasher2.ComputeFnvHash(lowered))
        {
            case 951940225u:
                {
                    // A hash hit whose text differs breaks out of the switch, falls through to the
                    // failure path, and does not try other cases.
                    if (lowered == ResourceStrings2.GetString(-923523221))
                    {
                        result = EntityTypeCode2._3DFACE;
                        return true;
                    }

                    break;
                }
            case 2913447899u:
                {
                    if (lowered == ResourceStrings2.GetString(-923326288))
                    {
                        result = EntityTypeCode2.FILLEDHATCH;
                        return true;
                    }

                    break;
                }
            case 675151018u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523571))
                    {
                        result = EntityTypeCode2._3DLINE;
                        return true;
                    }

                    break;
                }
            case 4034808716u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523084))
                    {
                        result = EntityTypeCode2.ARC;
                        return true;
                    }

                    break;
                }
            case 3222146762u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523555))
                    {
                        result = EntityTypeCode2.ATTDEF;
                        return true;
                    }

                    break;
                }
            case 3943480674u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523362))
                    {
                        result = EntityTypeCode2.ELLIPSE;
                        return true;
                    }

                    break;
                }
            case 2192994149u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523151))
                    {
                        result = EntityTypeCode2.ENDSEC;
                        return true;
                    }

                    break;
                }
            case 2705491686u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523438))
                    {
                        result = EntityTypeCode2.GEODATA;
                        return true;
                    }

                    break;
                }
            case 1449114139u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523422))
                    {
                        result = EntityTypeCode2.GUID;
                        return true;
                    }

                    break;
                }
            case 3268104244u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523381))
                    {
                        result = EntityTypeCode2.HELIX;
                        return true;
                    }

                    break;
                }
            case 3615688129u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523489))
                    {
                        result = EntityTypeCode2.IMAGE;
                        return true;
                    }

                    break;
                }
            case 453163156u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523406))
                    {
                        result = EntityTypeCode2.MLINE;
                        return true;
                    }

                    break;
                }
            case 126687312u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523120))
                    {
                        result = EntityTypeCode2.OLE2FRAME;
                        return true;
                    }

                    break;
                }
            case 1251777503u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523484))
                    {
                        result = EntityTypeCode2.PDFUNDERLAY;
                        return true;
                    }

                    break;
                }
            case 3265876631u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523530))
                    {
                        result = EntityTypeCode2.POINT;
                        return true;
                    }

                    break;
                }
            case 2534426751u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523254))
                    {
                        result = EntityTypeCode2.SEQEND;
                        return true;
                    }

                    break;
                }
            case 300961693u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523480))
                    {
                        result = EntityTypeCode2.TEXT;
                        return true;
                    }

                    break;
                }
            case 1982595415u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523199))
                    {
                        result = EntityTypeCode2.TRIB;
                        return true;
                    }

                    break;
                }
            case 3728508030u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523441))
                    {
                        result = EntityTypeCode2.LINE;
                        return true;
                    }

                    break;
                }
            case 1180230732u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523515))
                    {
                        result = EntityTypeCode2.CIRCLE;
                        return true;
                    }

                    break;
                }
            case 3258575918u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523135))
                    {
                        result = EntityTypeCode2.INSERT;
                        return true;
                    }

                    break;
                }
            case 471128909u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523156))
                    {
                        result = EntityTypeCode2.POLYLINE;
                        return true;
                    }

                    break;
                }
            case 3195100475u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523183))
                    {
                        result = EntityTypeCode2.SPLINE;
                        return true;
                    }

                    break;
                }
            case 2944866961u:
                {
                    if (lowered == ResourceStrings2.GetString(-923523259))
                    {
                        result = EntityTypeCode2.SOLID;
                        return true;
                    }

                    break;
                }
        }

        // Reached for an unknown name and for a hash collision with different text; result is then
        // the enum's default value.
        result = default(EntityTypeCode2);
        return false;
    }
}

/// <summary>
/// The fields follow the 40-byte header layout. Read accepts the 12-byte layout or a
/// 40-byte-or-larger one and always leaves HeaderSize at 40. As a result Write, which emits 4 + 4 +
/// 4 + 2 + 2 + 4 × 6 = 40 bytes, produces a header whose stated size matches its length.
/// </summary>
internal sealed class BitmapInfoHeader
{
    /// <summary>
    /// Starts at 40 so that a header filled in by hand and then written declares the size that
    /// Write actually emits.
    /// </summary>
    internal int HeaderSize = 40;
    internal int Width;
    internal int Height;
    internal ushort Planes;
    internal ushort BitCount;
    internal uint Compression;
    internal uint ImageSize;
    internal int XPelsPerMeter;
    internal int YPelsPerMeter;
    internal uint ColorsUsed;
    internal uint ColorsImportant;
    internal BitmapInfoHeader()
    {
    }

    internal void Read(System.IO.BinaryReader reader)
    {
        // The leading size field selects which layout follows.
        HeaderSize = reader.ReadInt32();
        switch (HeaderSize)
        {
            // The 12-byte layout is the size (4 bytes) plus 16-bit width, height, planes and bit
            // count, totalling 12 bytes. Fields it lacks, such as Compression, keep whatever
            // values they already had, which are zero on a fresh instance.
            case 12:
                {
                    // Normalised now so that a later Write emits the full 40-byte layout, whatever
                    // layout was read.
                    HeaderSize = 40;
                    Width = reader.ReadUInt16();
                    Height = reader.ReadUInt16();
                    Planes = reader.ReadUInt16();
                    BitCount = reader.ReadUInt16();
                    return;
                }

            default:
                {
                    break;
                }
        }

        // Any size other than 12 is read as the 40-byte layout: 36 bytes follow the size field.
        Width = reader.ReadInt32();
        Height = reader.ReadInt32();
        Planes = reader.ReadUInt16();
        BitCount = reader.ReadUInt16();
        Compression = reader.ReadUInt32();
        ImageSize = reader.ReadUInt32();
        XPelsPerMeter = reader.ReadInt32();
        YPelsPerMeter = reader.ReadInt32();
        ColorsUsed = reader.ReadUInt32();
        ColorsImportant = reader.ReadUInt32();
        // Extra header bytes are skipped, except with bitfields, whose masks open them and are
        // then read as the palette.
        if (HeaderSize > 40)
        {
            if (Compression != 3u)
            {
                // For example, a header declaring 108 bytes skips 108 − 40 = 68 bytes, leaving the
                // reader just after the header.
                reader.ReadBytes(HeaderSize - 40);
            }

            // Reset in both branches, so GetPaletteByteCount and Write see the 40-byte form.
            HeaderSize = 40;
        }
    }

    /// <summary>
    /// The casts to short and int keep the bit patterns of the unsigned fields, so values above the
    /// signed range are written as the same bytes they were read from.
    /// </summary>
    internal void Write(System.IO.BinaryWriter writer)
    {
        writer.Write(HeaderSize);
        writer.Write(Width);
        writer.Write(Height);
        writer.Write((short)Planes);
        writer.Write((short)BitCount);
        writer.Write((int)Compression);
        writer.Write((int)ImageSize);
        writer.Write(XPelsPerMeter);
        writer.Write(YPelsPerMeter);
        writer.Write((int)ColorsUsed);
        writer.Write((int)ColorsImportant);
    }

    /// <summary>
    /// With 16 or 32 bits and Compression 3, three 4-byte masks take 12 bytes; otherwise these
    /// depths and 24 bits have no palette. Depths up to 16 use 4 bytes per entry, where ColorsUsed
    /// 0 means the full 2^BitCount. For example, 8 bits with ColorsUsed 0 gives 256 × 4 = 1024
    /// bytes, and with ColorsUsed 16 gives 64. BitCount 0 gives one entry, 4 bytes.
    /// </summary>
    internal int GetPaletteByteCount()
    {
        if (BitCount == 32 || BitCount == 16)
        {
            if (Compression == 3u)
            {
                return 12;
            }

            return 0;
        }

        if (BitCount == 24)
        {
            return 0;
        }

        // Depths above 16 other than 24 and 32 are rejected.
        if (BitCount > 16)
        {
            throw new System.IO.InvalidDataException();
        }

        uint maxEntries = 1u << BitCount;
        // For example, 4 bits allows 16 entries, so ColorsUsed 20 throws.
        if (ColorsUsed > maxEntries)
        {
            throw new System.IO.InvalidDataException();
        }

        return (ColorsUsed == 0u ? (int)maxEntries : (int)ColorsUsed) * 4;
    }
}

internal static class PaletteFactory3
{
    private static readonly int[] Standard16Entries;

    private static readonly int[] Standard256Entries;

    /// <summary>
    /// Used by CreateMonochrome8Palette when primary is true; its sixteen entries are handed to
    /// ColorPalette as they stand.
    /// </summary>
    private static readonly int[] Monochrome8PrimaryEntries = new int[16]
    {
      -16777216,
      -16777088,
      -16744320,
      -16744192,
      -8388480,
      -8388352,
      -8355840,
      -8355712,
      -16777216,
      -16776961,
      -16711936,
      -16711681,
      -65536,
      -65281,
      -256,
      -1
    };

    /// <summary>
    /// Used by CreateMonochrome8Palette when primary is false. Its values come in identical pairs,
    /// eight distinct values in sixteen slots.
    /// </summary>
    private static readonly int[] Monochrome8SecondaryEntries = new int[16]
    {
      -16777216,
      -16777216,
      -14869216,
      -14869216,
      -12961221,
      -12961221,
      -11053224,
      -11053224,
      -9145227,
      -9145227,
      -7237230,
      -7237230,
      -5329233,
      -5329233,
      -3421236,
      -3421236
    };

    private static readonly int[] Standard4Entries = new int[8]
    {
      -16777216,
      -16777088,
      -16744320,
      -16744192,
      -8388480,
      -8388352,
      -8355840,
      -8355712
    };

    /// <summary>
    /// The eight entries here also come in identical pairs, four distinct values in eight slots.
    /// </summary>
    private static readonly int[] Monochrome4PrimaryEntries = new int[8]
    {
      -16777216,
      -16777216,
      -12961222,
      -12961222,
      -9145228,
      -9145228,
      -5329234,
      -5329234
    };

    private static readonly int[] Monochrome4SecondaryEntries = new int[8]
    {
      -16777216,
      -16777088,
      -8388480,
      -8388352,
      -16744320,
      -16744192,
      -8355840,
      -8355712
    };
    public static ZenviNor.IColorPalette CreateStandard16Palette()
    {
        return new ZenviNor.ColorPalette(Standard16Entries);
    }

    public static ZenviNor.IColorPalette CreateStandard256Palette()
    {
        return new ZenviNor.ColorPalette(Standard256Entries);
    }

    public static ZenviNor.IColorPalette CreateMonochrome8Palette(bool primary)
    {
        return new ZenviNor.ColorPalette(primary ? Monochrome8PrimaryEntries : Monochrome8SecondaryEntries);
    }

    public static ZenviNor.IColorPalette CreateStandard4Palette()
    {
        return new ZenviNor.ColorPalette(Standard4Entries);
    }

    public static ZenviNor.IColorPalette CreateMonochrome4Palette(bool primary)
    {
        if (primary)
        {
            return new ZenviNor.ColorPalette(Monochrome4PrimaryEntries);
        }

        return new ZenviNor.ColorPalette(Monochrome4SecondaryEntries);
    }

    /// <summary>
    /// Without a method argument, this uses color clustering.
    /// </summary>
    public static ZenviNor.IColorPalette CreatePalette(RasterCanvas canvas, int colorCount)
    {
        return CreatePalette(canvas, colorCount, QuantizationMethod.ColorClustering);
    }

    /// <summary>
    /// ColorClustering runs the median-cut quantizer over the canvas's full bounds and ignores any
    /// palette the canvas already has. Histogram delegates to PaletteBuilder with occurrence
    /// ordering and no dithering. MedianCut returns CopyCurrentPalette's result, which is null when
    /// the canvas has no palette.
    /// </summary>
    public static ZenviNor.IColorPalette CreatePalette(RasterCanvas canvas, int colorCount, QuantizationMethod method)
    {
        if (method == QuantizationMethod.ColorClustering)
        {
            return CreatePalette(canvas, canvas.GetBounds(), colorCount, false);
        }

        if (method == QuantizationMethod.Histogram)
        {
            return PaletteBuilder.CreatePaletteSequential(canvas, colorCount, PaletteMode.Occurrences, DitherMode.None);
        }

        if (method == QuantizationMethod.MedianCut)
        {
            return CopyCurrentPalette(canvas, colorCount);
        }
        
        // The message places the method's name between two resource strings.
        throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923700909) + method.ToString() + ResourceStrings2.GetString(-923700960));
    }

    /// <summary>
    /// This overload reuses the canvas's existing palette when there is one.
    /// </summary>
    public static ZenviNor.IColorPalette CreatePalette(RasterCanvas canvas, ZenviNor.Rectangle bounds, int colorCount)
    {
        return CreatePalette(canvas, bounds, colorCount, true);
    }

    /// <summary>
    /// Checks run in order: null canvas, then a non-positive colorCount, then the optional reuse of
    /// the current palette. Only then are pixels drawn into a fresh quantizer. The bounds argument
    /// limits which pixels are drawn, but the reused palette ignores it.
    /// </summary>
    public static ZenviNor.IColorPalette CreatePalette(RasterCanvas canvas, ZenviNor.Rectangle bounds, int colorCount, bool useCurrentPalette)
    {
        if (canvas == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923700943));
        }

        if (colorCount <= 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700986), ResourceStrings2.GetString(-923323614));
        }

        if (useCurrentPalette)
        {
            // A canvas without a palette yields null here, so execution falls through to
            // quantization instead of returning.
            ZenviNor.IColorPalette current = CopyCurrentPalette(canvas, colorCount);
            if (current != null)
            {
                return current;
            }
        }

        PaletteFactory3.MedianCutQuantizer quantizer = new PaletteFactory3.MedianCutQuantizer();
        // For a scene node, each child that is a RasterCanvas is drawn into the same quantizer, so
        // the palette reflects all of them together. Other children and the node's own pixels are
        // not drawn.
        if (canvas is ISceneNode node)
        {
            foreach (var child in node.GetChildren())
            {
                if (child is RasterCanvas childCanvas)
                {
                    childCanvas.Draw(bounds, quantizer);
                }
            }
        }
        else
        {
            canvas.Draw(bounds, quantizer);
        }

        {
            // BuildPalette needs every region drawn first, because its count of unique colors and
            // its presence table are only complete after the last FillRegion call.
            ZenviNor.IColorPalette palette = new ZenviNor.ColorPalette(quantizer.BuildPalette(colorCount));
            return palette;
        }
    }

    /// <summary>
    /// Produces 256 entries built from per-channel bin averages over the whole canvas. A null
    /// canvas throws NullReferenceException at Draw.
    /// </summary>
    public static ZenviNor.ColorPalette CreateAveragePalette(RasterCanvas canvas)
    {
        PaletteFactory3.AveragingQuantizer quantizer = new PaletteFactory3.AveragingQuantizer();
        canvas.Draw(canvas.GetBounds(), quantizer);
        return quantizer.BuildPalette();
    }

    /// <summary>
    /// The entry count depends on the image, up to 256, because colors are grouped into 8 × 8 × 4
    /// cells.
    /// </summary>
    public static ZenviNor.ColorPalette CreateUniquePalette(RasterCanvas canvas)
    {
        PaletteFactory3.UniqueColorCollector collector = new PaletteFactory3.UniqueColorCollector();
        canvas.Draw(canvas.GetBounds(), collector);
        return collector.BuildPalette();
    }

    /// <summary>
    /// Returns true as soon as one entry's top byte, the alpha, is not all ones. A palette with no
    /// entries returns false. A null palette throws ArgumentNullException.
    /// </summary>
    public static bool HasTransparency(this ZenviNor.IColorPalette palette)
    {
        if (palette == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923700981));
        }

        foreach (var entry in palette.Argb32Entries)
        {
            if ((entry & -16777216) != -16777216)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The result always has exactly colorCount entries. For example, a 16-entry palette with
    /// colorCount 256 copies 16 and leaves 240 zeros, while colorCount 8 keeps only the first 8.
    /// Returns null when the canvas reports no palette.
    /// </summary>
    private static ZenviNor.IColorPalette CopyCurrentPalette(RasterCanvas canvas, int colorCount)
    {
        ZenviNor.IColorPalette currentPalette = canvas.GetColorPalette();
        if (currentPalette != null)
        {
            int[] entries = new int[colorCount];
            int copyCount = System.Math.Min(colorCount, currentPalette.EntriesCount);
            System.Array.Copy(currentPalette.Argb32Entries, entries, copyCount);
            return new ZenviNor.ColorPalette(entries);
        }
        return null;
    }

    /// <summary>
    /// Records which 24-bit RGB values appear and counts the distinct ones. BuildPalette then
    /// either uses those colors directly or groups them by recursive splits and averages each
    /// group.
    /// </summary>
    private sealed class MedianCutQuantizer : IRegionFiller
    {
        /// <summary>
        /// Counts distinct RGB values: it grows by one the first time each value is seen.
        /// </summary>
        private int uniqueColorCount;
        /// <summary>
        /// Indexed by 24-bit RGB value, with one byte per possible color; each slot holds 0 or 1.
        /// </summary>
        private readonly byte[] colorPresence = new byte[16777216];
        private readonly double log2 = System.Math.Log(2.0);
        public MedianCutQuantizer()
        {
        }

        public int[] BuildPalette(int colorCount)
        {
            // The number of splitting levels is the whole part of log2(colorCount). For example,
            // 256 gives 8 and 100 gives 6 (log2 100 ≈ 6.64).
            int depth = (int)(System.Math.Log(colorCount) / log2);
            int colorIndex = 0;
            int[] colors = new int[uniqueColorCount];
            // Scanning in index order leaves the colors sorted by their RGB value before any
            // splitting.
            for (int i = 0; i < colorPresence.Length; i++)
            {
                if (colorPresence[i] > 0)
                {
                    colors[colorIndex++] = i;
                }
            }

            int[] palette = new int[colorCount];
            // When the colors fit, each is copied with full alpha, and any remaining slots stay
            // zero.
            if (uniqueColorCount <= colorCount)
            {
                for (int i = 0; i < uniqueColorCount; i++)
                {
                    palette[i] = -16777216 | colors[i];
                }
            }
            else
            {
                int paletteIndex = 0;
                var ranges = new System.Collections.Generic.List<PaletteFactory3.MedianCutQuantizer.ColorRange>();
                // Produces 2^depth ranges, each holding at least one color: the count exceeds
                // colorCount, which is at least 2^depth, so halving depth times never empties a
                // range. For example, with colorCount 100, depth 6 yields 64 averaged entries and
                // the last 36 slots stay zero.
                SplitRanges(colors, 0, uniqueColorCount, 0, depth, ranges);
                foreach (var range in ranges)
                {
                    int redSum = 0;
                    int greenSum = 0;
                    int blueSum = 0;
                    for (int i = range.Start; i < range.End; i++)
                    {
                        int color = colors[i];
                        int red = (color >> 16) & 0xFF;
                        int green = (color >> 8) & 0xFF;
                        int blue = color & 0xFF;
                        redSum += red;
                        greenSum += green;
                        blueSum += blue;
                    }

                    // Each channel is averaged by integer division over the colors in the range,
                    // then packed with full alpha.
                    int rangeLength = range.End - range.Start;
                    redSum /= rangeLength;
                    greenSum /= rangeLength;
                    blueSum /= rangeLength;
                    palette[paletteIndex++] = (-16777216) | (redSum << 16) | (greenSum << 8) | blueSum;
                    // Needed when colorCount is 1: depth is then 0, yet SplitRanges still emits
                    // two ranges, so the loop stops after filling the single slot.
                    if (paletteIndex >= palette.Length)
                    {
                        break;
                    }
                }
            }
            return palette;
        }

        /// <summary>
        /// Only the pixel array is used. Because each slot holds only 0 or 1, XOR with 1 adds 1 for
        /// a color not yet seen and 0 for a repeat, so the counter and table stay consistent across
        /// calls.
        /// </summary>
        public void FillRegion(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                int rgb = ToPremultipliedRgb(pixels[i]);
                uniqueColorCount += colorPresence[rgb] ^ 1;
                colorPresence[rgb] = 1;
            }
        }

        /// <summary>
        /// Alpha is folded into the color and then dropped. Opaque pixels keep their RGB, fully
        /// transparent pixels become 0 (black), and partly transparent pixels have each channel
        /// scaled with alpha by AlphaPremultiplyFilter.MultiplyChannel.
        /// </summary>
        private static int ToPremultipliedRgb(int argb)
        {
            int alpha = (argb >> 24) & 0xFF;
            if (alpha == 255)
            {
                return argb & 0xFFFFFF;
            }

            if (alpha == 0)
            {
                return 0;
            }

            int red = (argb >> 16) & 0xFF;
            int green = (argb >> 8) & 0xFF;
            int blue = argb & 0xFF;
            var scaledRed = AlphaPremultiplyFilter.MultiplyChannel(red, alpha);
            var scaledGreen = AlphaPremultiplyFilter.MultiplyChannel(green, alpha);
            var scaledBlue = AlphaPremultiplyFilter.MultiplyChannel(blue, alpha);
            return scaledRed << 16 | scaledGreen << 8 | scaledBlue;
        }

        /// <summary>
        /// For more than one color, the colors after the first are reordered by their integer
        /// Euclidean distance from the first, then the range is halved by position. Distances are
        /// truncated; for example, a base of (0,0,0) and a color of (3,4,0) give 5. The initial
        /// minimum of 441 is the truncated maximum distance in the RGB cube, √(3 × 255²) ≈ 441.67.
        /// </summary>
        private static void SplitRanges(int[] colors, int start, int end, int level, int depth, System.Collections.Generic.List<PaletteFactory3.MedianCutQuantizer.ColorRange> ranges)
        {
            if (end - start > 1)
            {
                int baseColor = colors[start];
                var baseRed = (baseColor >> 16) & 0xFF;
                var baseGreen = (baseColor >> 8) & 0xFF;
                var baseBlue = baseColor & 0xFF;
                int minDistance = 441;
                int maxDistance = 0;
                int distanceIndex = 0;
                // Holds one distance per color after the base, in the same order as colors from
                // start + 1.
                var distances = new int[end - start - 1];
                for (int i = start + 1; i < end; i++)
                {
                    int color = colors[i];
                    var red = (color >> 16) & 0xFF;
                    var green = (color >> 8) & 0xFF;
                    var blue = color & 0xFF;
                    int deltaRed = red - baseRed;
                    int deltaGreen = green - baseGreen;
                    int deltaBlue = blue - baseBlue;
                    deltaRed *= deltaRed;
                    deltaGreen *= deltaGreen;
                    deltaBlue *= deltaBlue;
                    int distance = (int)System.Math.Sqrt(deltaRed + deltaGreen + deltaBlue);
                    distances[distanceIndex++] = distance;
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                    }

                    if (distance < minDistance)
                    {
                        minDistance = distance;
                    }
                }
                SortByDistance(distances, colors, start + 1, end, minDistance, maxDistance);
            }
            // The midpoint is rounded down, so start 0 and end 5 split into [0,2) and [2,5).
            int middle = (end + start) / 2;
            // At the last level both halves are emitted, so each call at level depth − 1
            // contributes two ranges. This check also runs for single-color ranges, which can then
            // produce an empty half.
            if (level >= depth - 1)
            {
                ranges.Add(new PaletteFactory3.MedianCutQuantizer.ColorRange
                {
                    Start = start,
                    End = middle
                });
                ranges.Add(new PaletteFactory3.MedianCutQuantizer.ColorRange
                {
                    Start = middle,
                    End = end
                });
                return;
            }
            SplitRanges(colors, start, middle, level + 1, depth, ranges);
            SplitRanges(colors, middle, end, level + 1, depth, ranges);
        }

        /// <summary>
        /// Distances are indexed relative to start, matching how SplitRanges filled them. Two
        /// entries are swapped when they are out of order, and one entry is left as is. Larger
        /// counts use a bucket sort over the integer distance range.
        /// </summary>
        private static void SortByDistance(int[] distances, int[] colors, int start, int end, int minDistance, int maxDistance)
        {
            int count = end - start;
            if (count <= 2)
            {
                if (count == 2 && distances[0] > distances[1])
                {
                    int swap = colors[start];
                    colors[start] = colors[start + 1];
                    colors[start + 1] = swap;
                }
            }
            else
            {
                // There is one bucket per integer distance from min to max; for example, min 3 and
                // max 10 give 8 buckets.
                var buckets = new System.Collections.Generic.List<int>[maxDistance - minDistance + 1];
                for (int i = start; i < end; i++)
                {
                    int bucketIndex = distances[i - start] - minDistance;
                    if (buckets[bucketIndex] != null)
                    {
                        buckets[bucketIndex].Add(colors[i]);
                    }
                    else
                    {
                        var bucket = new System.Collections.Generic.List<int>();
                        bucket.Add(colors[i]);
                        buckets[bucketIndex] = bucket;
                    }
                }
                // Buckets are written back in ascending distance order. Colors sharing a distance
                // keep their previous relative order.
                int target = start;
                for (int i = 0; i < buckets.Length; i++)
                {
                    var bucket = buckets[i];
                    if (bucket != null)
                    {
                        for (int j = 0; j < bucket.Count; j++)
                        {
                            colors[target++] = bucket[j];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Describes a half-open span [Start, End) of the sorted colors array.
        /// </summary>
        internal sealed class ColorRange
        {
            public int Start;
            public int End;
        }
    }

    /// <summary>
    /// Bins each channel on its own: red and green into 8 bins by their top 3 bits, and blue into 4
    /// bins by its top 2 bits. Each bin keeps a sum and a count, for example red 200 going to bin
    /// 6, which covers 192 to 223. Alpha is ignored.
    /// </summary>
    private sealed class AveragingQuantizer : IRegionFiller
    {
        private readonly int[] redSums = new int[8];
        private readonly int[] redCounts = new int[8];
        private readonly int[] greenSums = new int[8];
        private int[] greenCounts = new int[8];
        private int[] blueSums = new int[4];
        private int[] blueCounts = new int[4];
        public AveragingQuantizer()
        {
        }

        public void FillRegion(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
        {
            int index = 0;
            while (index < pixels.Length)
            {
                int pixel = pixels[index];
                int red = (pixel >> 16) & 0xFF;
                int green = (pixel >> 8) & 0xFF;
                int blue = pixel & 0xFF;
                int redIndex = red >> 5;
                redSums[redIndex] += red;
                redCounts[redIndex]++;
                int greenIndex = green >> 5;
                greenSums[greenIndex] += green;
                greenCounts[greenIndex]++;
                int blueIndex = blue >> 6;
                blueSums[blueIndex] += blue;
                blueCounts[blueIndex]++;
                index++;
            }
        }

        /// <summary>
        /// Combines every red, green and blue bin, giving 8 × 8 × 4 = 256 entries in red-major
        /// order. Each entry is the per-channel average of its bin with full alpha, and empty bins
        /// contribute 0.
        /// </summary>
        public ZenviNor.ColorPalette BuildPalette()
        {
            int[] entries = new int[256];
            int entryIndex = 0;
            for (int i = 0; i < 8; i++)
            {
                int red = ((redCounts[i] != 0) ? (redSums[i] / redCounts[i]) : 0);
                for (int j = 0; j < 8; j++)
                {
                    int green = ((greenCounts[j] != 0) ? (greenSums[j] / greenCounts[j]) : 0);
                    for (int k = 0; k < 4; k++)
                    {
                        int blue = ((blueCounts[k] != 0) ? (blueSums[k] / blueCounts[k]) : 0);
                        entries[entryIndex++] = -16777216 | (red << 16) | (green << 8) | blue;
                    }
                }
            }
            return new ZenviNor.ColorPalette(entries);
        }
    }

    /// <summary>
    /// Groups pixels into 8 × 8 × 4 cells by the top 3, 3 and 2 bits of red, green and blue. It
    /// keeps only the first pixel seen in each cell, so the palette has at most 256 entries.
    /// </summary>
    private sealed class UniqueColorCollector : IRegionFiller
    {
        private readonly System.Collections.Generic.Dictionary<long, int> colors;
        public UniqueColorCollector()
        {
            colors = new System.Collections.Generic.Dictionary<long, int>();
        }

        public void FillRegion(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                int pixel = pixels[i];
                // For example, 0x10 and 0x11 in red both shift to 0, so two pixels differing only
                // in low bits share a key.
                int red = ((pixel >> 16) & 0xFF) >> 5;
                int green = ((pixel >> 8) & 0xFF) >> 5;
                int blue = (pixel & 0xFF) >> 6;
                long key = (((red << 16) | (green << 8) | blue) & 0xFFFFFFFF);
                if (colors.ContainsKey(key))
                {
                    continue;
                }

                // Stored with full alpha, whatever the pixel's own alpha was.
                colors[key] = (-16777216 | (pixel & 0xFFFFFF));
            }
        }

        /// <summary>
        /// Entries follow the dictionary's enumeration order.
        /// </summary>
        public ZenviNor.ColorPalette BuildPalette()
        {
            int[] entries = new int[colors.Values.Count];
            colors.Values.CopyTo(entries, 0);
            return new ZenviNor.ColorPalette(entries);
        }
    }
}

/// <summary>
/// Reads and writes the record fields in one fixed order: background flags, outline, rank, anchor
/// point, vertex count with its vertices, a payload, and then optional style fields. Any change to
/// one method's order has to be mirrored in the other for stored data to round-trip.
/// </summary>
internal static class RecordSerializer5
{
    public static ShapeRecord4 ReadRecord(System.IO.BinaryReader reader)
    {
        ShapeRecord4 record = new ShapeRecord4();
        record.SetBackground((EntityFlags)reader.ReadInt32());
        record.SetOutline((ContentInfo)reader.ReadInt32());
        record.SetRank(Int32Serializer.ReadInt(reader));
        record.SetAnchor(PointFIO.ReadPointF(reader));
        // The count comes first and determines how many integers the vertex array read consumes.
        int vertexCount = reader.ReadInt32();
        record.SetVertices(Int32Serializer.ReadIntArray(vertexCount, reader));
        RecordPayload payload;
        // Bit 1 of the background flags selects the payload format: set means a block from
        // BlockSerializer6, clear means a blob from BlobSerializer2.
        if ((record.Background() & (EntityFlags)1) == (EntityFlags)1)
        {
            payload = BlockSerializer6.ReadBlock(reader);
        }
        else
        {
            payload = BlobSerializer2.ReadBlob(reader);
        }

        record.SetExtents(payload);
        // Whether style fields follow is decided from the flags alone, so the writer must use the
        // same flags value.
        if (FlagsCodec2.HasOptionalFields(record.Background()))
        {
            record.SetStyle(FlagsCodec2.ReadOptionalFields(record.Background(), reader));
        }

        return record;
    }

    public static void WriteRecord(ShapeRecord4 record, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        writer.Write((int)record.Background());
        writer.Write((int)record.Outline());
        Int32Serializer.WriteInt(record.Rank(), writer);
        PointFIO.WritePointF(record.Anchor(), writer);
        // The count is taken from the array itself, so ReadRecord reads back exactly the vertices
        // written.
        writer.Write(record.Vertices().Length);
        Int32Serializer.WriteIntArray(record.Vertices(), writer);
        // The same flag bit as in ReadRecord chooses the writer, so the payload object's type must
        // match the flag.
        if ((record.Background() & (EntityFlags)1) == (EntityFlags)1)
        {
            BlockSerializer6.WriteBlock(record.Extents() as ValueHolder6, writer);
        }
        else
        {
            BlobSerializer2.WriteBlob(record.Extents() as PolygonShape2, writer);
        }

        if (FlagsCodec2.HasOptionalFields(record.Background()))
        {
            FlagsCodec2.WriteOptionalFields(record.Style(), record.Background(), writer);
        }
    }
}

/// <summary>
/// A block is a single integer index, read and written through Int32Serializer.
/// </summary>
internal static class BlockSerializer2
{
    public static SequenceIndexHolder ReadBlock(System.IO.BinaryReader reader)
    {
        SequenceIndexHolder holder = new SequenceIndexHolder();
        holder.SetCurrentIndex(Int32Serializer.ReadInt(reader));
        return holder;
    }

    public static void WriteBlock(SequenceIndexHolder holder, System.IO.BinaryWriter writer)
    {
        Int32Serializer.WriteInt(holder.GetCurrentIndex(), writer);
    }
}

/// <summary>
/// A live source always takes precedence: the stored count is returned only when no source was
/// given. Without a source and without a SetCachedCount call, GetCount returns 0.
/// </summary>
internal sealed class CachedCountProvider : Element5
{
    private readonly CountSource countSource;
    private int cachedCount;
    public CachedCountProvider(CountSource source)
    {
        countSource = source;
    }

    public int GetCount()
    {
        if (countSource != null)
        {
            return countSource.GetCount();
        }

        return cachedCount;
    }

    /// <summary>
    /// Has no visible effect on GetCount while a source is present.
    /// </summary>
    public void SetCachedCount(int count)
    {
        cachedCount = count;
    }
}
