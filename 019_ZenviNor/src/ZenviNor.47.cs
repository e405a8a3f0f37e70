/// <summary>
/// Converts pixel rows from one raw layout to another. Most classes override a base-class hook that
/// receives a source buffer, offset, bit offset, width and height, plus a destination buffer,
/// offset and stride. These hooks step through source rows by a stride field (bqpo or abov) and
/// start each output row at row * destinationStride + destinationOffset. The converters widen 5- or
/// 6-bit channels to 8 bits, reduce color to Rec. 709 luma, or map pixels to palette indexes packed
/// into bytes from the high bits down; one class precomputes those indexes into a lookup table in
/// Initialize for ConvertPixels to use. Two PSD image classes find a palette among the options at
/// construction, then rewrite pixel blocks in place through per-channel tables or bitwise
/// inversion, and a text adapter moves a text layer and rewrites its characters, color and size.
/// The bit writer packs variable-width codes into byte blocks, each with a length prefix, and hands
/// every full block to a sink.
/// </summary>
internal sealed class Bgr24ToRgb555Converter : ColorConverterBase {
    public Bgr24ToRgb555Converter() {
    }
    /// <summary>
    /// Takes three bytes per pixel and writes two bytes per pixel, one 15-bit value each, for every
    /// pixel of every row.
    /// </summary>
    protected override void ConvertBgr24ToRgb555(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            // bqpo is the source row stride, so padding at the end of a row is skipped.
            int rowStart = sourceOffset + bqpo * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++) {
                int index = x * 3 + rowStart;
                // The first byte ends up in bits 10-14 and the third byte in bits 0-4, which is
                // the reverse of the order the bytes are read.
                byte red = source[index++];
                byte green = source[index++];
                byte blue = source[index];
                // Dividing by 255/31 and adding 0.5 rounds to the nearest 5-bit level: 255 gives
                // 31.0 + 0.5, truncated to 31, and 128 gives 15.56 + 0.5, truncated to 16; the
                // mask keeps each field within 5 bits.
                int packed = 31 & (int)(blue / 8.225806451612904 + 0.5) | (31 & (int)(green / 8.225806451612904 + 0.5)) << 5 | (31 & (int)(red / 8.225806451612904 + 0.5)) << 10;
                // The value is stored low byte first; bit 15 stays zero because the highest field
                // ends at bit 14.
                destination[target++] = (byte)packed;
                destination[target++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
internal sealed class CmykToGrayConverter2 : ColorConverterBase {
    public CmykToGrayConverter2() {
    }
    /// <summary>
    /// Reads four bytes per pixel and writes two bytes per pixel: a gray value followed by an
    /// opaque alpha of 255.
    /// </summary>
    protected override void ConvertCmykToGray(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int index = sourceOffset + bqpo * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++) {
                // Each byte is inverted into a 0..1 ink amount, so a source byte of 255 means no
                // ink; the red formula below inverts it back, which makes red equal to 255 *
                // (b0/255) * (b3/255).
                double cyan = 1d - source[index++] / 255d;
                double magenta = 1d - source[index++] / 255d;
                double yellow = 1d - source[index++] / 255d;
                double black = 1d - source[index++] / 255d;
                // With all inputs in 0..1 the products already lie in 0..255, so the Min/Max clamp
                // only caps rounding drift.
                double red = System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                double green = System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                double blue = System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                // Rec. 709 luma weights; the sum is truncated to a byte instead of rounded.
                destination[target++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[target++] = 255;
            }
        }
    }
}
internal partial class PaletteIndexedPixelConverter : GrayscaleConverterBase {
    public PaletteIndexedPixelConverter() {
    }
    /// <summary>
    /// Builds lookupTable, which ConvertPixels reads, so this must run before any conversion; it
    /// throws if either palette field (abpb or abpc) is null. As the code uses them, aboy is the
    /// source bits per pixel and abor the target bits per pixel.
    /// </summary>
    protected override void Initialize() {
        if (abpb == null) {
            throw new System.ArgumentNullException(ResourceStrings.uvc(-646716835));
        }
        if (abpc == null) {
            throw new System.ArgumentNullException(ResourceStrings.uvc(-646716823));
        }
        // sourceLevels is the number of distinct source indexes, and sourceMask isolates one
        // source pixel after shifting; for aboy = 4 these are 16 and 15.
        int sourceLevels = (int)System.Math.Pow(2d, (double)aboy);
        int sourcePixelsPerByte = 8 / aboy;
        int sourceMask = sourceLevels - 1;
        int targetLevels = (int)System.Math.Pow(2d, (double)abor);
        int maxTargetIndex = targetLevels - 1;
        int targetPixelsPerByte = 8 / abor;
        // Output bytes produced per input byte. Example: with a 1-bit source (8 pixels per byte)
        // and a 4-bit target (2 per byte) this is 8 / 2 = 4.
        outputBytesPerInput = sourcePixelsPerByte / targetPixelsPerByte;
        int pixelsPerOutputByte = targetPixelsPerByte;
        // When the target holds more pixels per byte than the source, the division yields 0; each
        // input byte then yields one output byte carrying all of its source pixels.
        if (outputBytesPerInput == 0) {
            outputBytesPerInput = 1;
            pixelsPerOutputByte = sourcePixelsPerByte;
        }
        // Number of source bits that feed one output byte, for example 8 / 4 = 2 in the 1-bit to
        // 4-bit case; ConvertPixels uses it to find the starting sub-table.
        inputBitsPerOutputByte = 8 / outputBytesPerInput;
        // One 256-entry sub-table per output byte: entry value + 256 * k holds output byte k for
        // input byte value.
        lookupTable = new byte[256 * outputBytesPerInput];
        // Maps each source palette entry to the nearest color in the target palette.
        if (abpd == ZenviNor.DitheringMethods.PaletteConversion) {
            ColorMatcher matcher = new ColorMatcher(abpc);
            int[] entries = GrayscaleConverterBase.abpm(abpb, aboy).Argb32Entries;
            for (int value = 0; value < 256; value++) {
                int sourceShift = 8 - aboy;
                // sourceShift is not reset per sub-table, so successive output bytes keep
                // consuming the input byte's pixels from the high bits toward the low bits.
                for (int consumed = 0, tableOffset = 0; consumed < sourcePixelsPerByte; consumed += pixelsPerOutputByte, tableOffset += 256) {
                    byte packed = 0;
                    // targetShift restarts for every output byte, so the first pixel lands in the
                    // byte's highest bits.
                    int targetShift = 8 - abor;
                    for (int i = 0; i < pixelsPerOutputByte; i++) {
                        int index = matcher.GetNearestColorIndex(entries[value >> sourceShift & sourceMask]);
                        // Any index the target bit depth cannot hold is replaced by the fallback
                        // index abpf.
                        if (index > maxTargetIndex) {
                            index = abpf;
                        }
                        packed |= (byte)(index << targetShift);
                        sourceShift -= aboy;
                        targetShift -= abor;
                    }
                    lookupTable[value + tableOffset] = packed;
                }
            }
        } else if (abpd == ZenviNor.DitheringMethods.PaletteIgnore) {
            for (int value = 0; value < 256; value++) {
                int sourceShift = 8 - aboy;
                for (int consumed = 0, tableOffset = 0; consumed < sourcePixelsPerByte; consumed += pixelsPerOutputByte, tableOffset += 256) {
                    byte packed = 0;
                    int targetShift = 8 - abor;
                    for (int i = 0; i < pixelsPerOutputByte; i++) {
                        int index = value >> sourceShift & sourceMask;
                        if (index > maxTargetIndex) {
                            index = abpf;
                        }
                        packed |= (byte)(index << targetShift);
                        sourceShift -= aboy;
                        targetShift -= abor;
                    }
                    lookupTable[value + tableOffset] = packed;
                }
            }
        } else {
            // In any other mode, each source index is translated through the indexMap array
            // returned by abpn.
            byte[] indexMap = abpn(abpe, abox, abop, sourceLevels, targetLevels);
            for (int value = 0; value < 256; value++) {
                int sourceShift = 8 - aboy;
                for (int consumed = 0, tableOffset = 0; consumed < sourcePixelsPerByte; consumed += pixelsPerOutputByte, tableOffset += 256) {
                    byte packed = 0;
                    int targetShift = 8 - abor;
                    for (int i = 0; i < pixelsPerOutputByte; i++) {
                        int index = indexMap[value >> sourceShift & sourceMask];
                        packed |= (byte)(index << targetShift);
                        sourceShift -= aboy;
                        targetShift -= abor;
                    }
                    lookupTable[value + tableOffset] = packed;
                }
            }
        }
    }
    /// <summary>
    /// Expands each row through lookupTable. Input bytes are read from sourceOffset, and the number
    /// of bytes read and output bytes written both come from the bit range that starts at
    /// sourceBitOffset and covers width pixels.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        int sourceBits = width * aboy;
        // Worked case, 4-bit source and 8-bit target (2 output bytes per input byte),
        // sourceBitOffset 4, width 3: sourceBits = 12, lastByte = 15 / 8 = 1, firstByte = 0,
        // byteCount = 2.
        int lastByte = (sourceBitOffset + sourceBits - 1) / 8;
        int firstByte = sourceBitOffset / 8;
        int byteCount = lastByte - firstByte + 1;
        // Continuing the example: firstOutput = 4 * 2 / 8 = 1, lastOutput = (16 * 2 - 1) / 8 = 3,
        // outputCount = 3, one output byte per pixel.
        int firstOutput = sourceBitOffset * outputBytesPerInput / 8;
        int lastOutput = ((sourceBits + sourceBitOffset) * outputBytesPerInput - 1) / 8;
        int outputCount = lastOutput - firstOutput + 1;
        // The sub-table to start at in the first input byte; in the example 4 / 4 % 2 = 1, which
        // skips the first pixel of byte 0.
        int startTable = sourceBitOffset / inputBitsPerOutputByte % outputBytesPerInput;
        for (int row = 0; row < height; row++) {
            int index = sourceOffset + abov * row;
            int target = row * destinationStride + destinationOffset;
            int tableOffset = startTable * 256;
            int written = 0;
            int skipped = startTable;
            for (int i = 0; i < byteCount; i++) {
                byte value = source[index++];
                // The first input byte yields only its remaining sub-tables, and the final byte is
                // capped so no more than outputCount bytes are written; in the example, byte 0
                // yields 1 output byte and byte 1 yields 2.
                int count = System.Math.Min(outputBytesPerInput, outputBytesPerInput - skipped);
                count = System.Math.Min(count, outputCount - written);
                for (int j = 0; j < count; j++) {
                    destination[target + written++] = lookupTable[tableOffset + value];
                    tableOffset += 256;
                }
                // Every input byte after the first starts again at sub-table 0.
                tableOffset = 0;
                skipped = 0;
            }
        }
    }
}
internal sealed class Rgb24ToRgb555PixelWriter : GrayscaleConverterBase {
    public Rgb24ToRgb555PixelWriter() {
    }
    /// <summary>
    /// Same conversion as the first class, except that source rows are stepped by abov.
    /// </summary>
    protected override void ConvertBgr24ToRgb555Row(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceOffset + abov * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++) {
                int index = x * 3 + rowStart;
                byte red = source[index++];
                byte green = source[index++];
                byte blue = source[index];
                // 255/31 rounding to 5 bits; the first byte read goes to bits 10-14.
                int packed = 31 & (int)(blue / 8.225806451612904 + 0.5) | (31 & (int)(green / 8.225806451612904 + 0.5)) << 5 | (31 & (int)(red / 8.225806451612904 + 0.5)) << 10;
                destination[target++] = (byte)packed;
                destination[target++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
internal sealed partial class NearestColorPaletteEncoder : BitPackerBase {
    public NearestColorPaletteEncoder() {
    }
    /// <summary>
    /// Maps each three-byte pixel to a palette index and packs the indexes into bytes from the high
    /// bits down. startShift gives the bit position of the first index in each row.
    /// </summary>
    protected override void PackPixels(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift) {
        for (int row = 0; row < height; row++) {
            int index = sourceOffset + abov * row;
            int target = row * destinationStride + destinationOffset;
            int shift = startShift;
            for (int x = 0; x < width; x++) {
                int position = index;
                byte blue = source[position++];
                byte green = source[position++];
                byte red = source[position];
                // The first byte becomes the low 8 bits and the third the bits 16-23, with alpha
                // forced to 255 in the top byte.
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int paletteIndex = PaletteLookup.GetNearestColorIndex(argb);
                // Indexes above dmgh are replaced by the fallback abpf so they cannot spill into
                // the neighbouring index's bits.
                if (paletteIndex > dmgh) {
                    paletteIndex = abpf;
                }
                // pendingByte is a field and collects indexes across loop iterations; it is
                // cleared after every flush.
                pendingByte |= (byte)(paletteIndex << shift);
                shift -= abor;
                // The byte is flushed when no room is left or at the last pixel of the row, so a
                // partly filled byte never carries into the next row. Example with abor = 4 and
                // startShift = 4: the first index goes in at shift 4, the second at 0, then shift
                // becomes -4 and the byte is written.
                if (shift < 0 || x + 1 == width) {
                    shift = dmgj;
                    destination[target++] = pendingByte;
                    pendingByte = 0;
                }
                // Source pixels are dmgl bytes apart, so bytes beyond the three read are skipped.
                index += dmgl;
            }
        }
    }
}
[MarkerAttribute]
internal sealed partial class PsdChannelTransform : PsdImageBase {
    /// <summary>
    /// Rejects the Bitmap, Indexed and Multichannel color modes. Any exception during construction,
    /// including a missing palette from FindPalette, disposes the object before being rethrown.
    /// </summary>
    internal PsdChannelTransform(ImageSource source, IImageOption[] options) : base(source, (ZenviNor.IColorPalette)null, options) {
        try {
            ZenviNor.FileFormats.Psd.ColorModes colorMode = source.cttd();
            switch (colorMode) {
            case ZenviNor.FileFormats.Psd.ColorModes.Bitmap:
            case ZenviNor.FileFormats.Psd.ColorModes.Indexed:
            case ZenviNor.FileFormats.Psd.ColorModes.Multichannel:
                throw new PsdImageException(ResourceStrings.uvc(-646556677));
            default:
                aqfd(options);
                FindPalette(options);
                return;
            }
        } catch {
            Dispose();
            throw;
        }
    }
    public bool GetFlag() {
        return palette.cbtk();
    }
    public void SetFlag(bool value) {
        // The palette setter is called only when the value actually changes.
        if (value != palette.cbtk()) {
            palette.cbtl(value);
        }
    }
    /// <summary>
    /// Simply the inverse of GetFlag; setting it writes the negated value through SetFlag.
    /// </summary>
    public bool GetIsHidden() {
        return !GetFlag();
    }
    public void SetIsHidden(bool value) {
        SetFlag(!value);
    }
    public ColorModeInfo GetColorMode() {
        return palette.cbto();
    }
    /// <summary>
    /// Rewrites pixels in place and wraps the same array with the given bounds. It throws when the
    /// color mode supplies no tables.
    /// </summary>
    internal override PixelBlock<int[], ZenviNor.Rectangle> ApplyLookupTables(ZenviNor.Rectangle bounds, int[] pixels, ZenviNor.Point start, ZenviNor.Point end) {
        byte[][] tables = GetLookupTables();
        int channelCount = GetColorMode().cigo();
        byte[] channels = new byte[channelCount];
        if (tables.Length == 0) {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings.uvc(-646555030));
        }
        for (int i = 0; i < pixels.Length; i++) {
            czdo(pixels[i], ref channels);
            // Channel c goes through its own table tables[c + 1] and then through the shared table
            // tables[0]; the last channel (index channelCount - 1) passes through unchanged.
            for (int channel = 0; channel < channelCount - 1; channel++) {
                channels[channel] = tables[channel + 1][channels[channel]];
                channels[channel] = tables[0][channels[channel]];
            }
            // The original top byte of each pixel is passed back in as alpha, so alpha survives
            // the table lookups.
            pixels[i] = czdp(channels, (byte)(pixels[i] >> 24));
        }
        return new PixelBlock<int[], ZenviNor.Rectangle>(pixels, bounds);
    }
    private byte[][] GetLookupTables() {
        ColorModeInfo colorMode = palette.cbto();
        return colorMode.__n87993e2af46a90679f0aea41();
    }
    /// <summary>
    /// If several IndexedPalette options are present, the last one wins; it throws when none is
    /// found and palette is still null.
    /// </summary>
    private void FindPalette(IImageOption[] options) {
        foreach (IImageOption option in options) {
            if (option is IndexedPalette) {
                palette = (IndexedPalette)option;
            }
        }
        if (palette == null) {
            throw new PsdImageException(ResourceStrings.uvc(-646555231));
        }
    }
}
[MarkerAttribute]
internal sealed partial class PsdTextItemAdapter : TextElementBase {
    public PsdTextItemAdapter(ImageHost host, TextLayerOwner owner, TextLayerSource source) : base(host, owner) {
        textSource = source;
    }
    /// <summary>
    /// Returns null unless both source arrays have at least one entry; only the first entry of each
    /// is used.
    /// </summary>
    public override FontInfo GetFont() {
        FontInfo font = null;
        if (textSource.bvzb().Length != 0 && textSource.bvze().Length != 0) {
            font = new FontInfo(textSource.bvzb()[0].bivs(), (float)textSource.bvze()[0].apvg());
        }
        return font;
    }
    public override ZenviNor.Color GetColor() {
        return ZenviNor.Color.FromArgb((int)textSource.bwaf(), (int)textSource.bvzz(), (int)textSource.bwab(), (int)textSource.bwad());
    }
    public override string GetText() {
        return BuildText();
    }
    public override void SetText(string value) {
        ApplyText(value);
    }
    public override string GetPlainText() {
        return BuildText();
    }
    internal override TextFrame GetOwner() {
        return null;
    }
    /// <summary>
    /// Moves the layer when the location differs from its current top-left, then replaces the text,
    /// color and size and marks the host as changed.
    /// </summary>
    public override void DrawText(string text, ZenviNor.Point location, float size, ZenviNor.Color color) {
        bool moved = !(location.Y == cfgu().aqfp() && location.X == cfgu().aqfr());
        if (moved) {
            // Height and width are read before the setters run, so the new bottom and right keep
            // the old size at the new position.
            int height = cfgu().__n83e57ba127e6f66fab9451e6();
            int width = cfgu().__n374d9a3c94a93091993683ee();
            cfgu().aqfq(location.Y);
            cfgu().aqfs(location.X);
            cfgu().aqfu(cfgu().aqfp() + height);
            cfgu().aqfw(cfgu().aqfr() + width);
            if (textSource != null) {
                // Elements 4 and 5 of the bvyw array receive the new X and Y, in that order.
                textSource.bvyw()[4] = System.Convert.ToDouble(cfgu().aqfr());
                textSource.bvyw()[5] = System.Convert.ToDouble(cfgu().aqfp());
            }
        }
        cfgy(text);
        textSource.bwaa(color.R);
        textSource.bwac(color.G);
        textSource.bwae(color.B);
        textSource.bwag(color.A);
        if (textSource.bvze().Length != 0) {
            // The size is truncated to a short and stored only in the first bvze entry.
            textSource.bvze()[0].apvh((short)size);
        }
        ApplyText(text);
        PsdLayerHost layerHost = cfgu() as PsdLayerHost;
        cfgu().__nf666b4934ac1c50d57b475b4(true);
        // After the edit the host's afig value is cleared, but only when the host is a
        // PsdLayerHost and that value is set.
        if (layerHost != null && layerHost.afig() != null) {
            layerHost.afih(null);
        }
    }
    /// <summary>
    /// Concatenates the adbr value of the first bvzu entries of bvzv; GetText and GetPlainText both
    /// return this string.
    /// </summary>
    private string BuildText() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int count = textSource.bvzu();
        for (int i = 0; i < count; i++) {
            builder.Append(textSource.bvzv()[i].adbr());
        }
        return builder.ToString();
    }
    /// <summary>
    /// Replaces the whole character array with one new TextCharacter per char of text; an empty
    /// string leaves zero characters.
    /// </summary>
    private void ApplyText(string text) {
        int length = text.Length;
        TextCharacter[] characters = new TextCharacter[length];
        for (int i = 0; i < length; i++) {
            TextCharacter character = new TextCharacter();
            character.adbs(text[i]);
            characters[i] = character;
        }
        textSource.bvzw(characters);
    }
}
internal sealed class ChannelSelectConverter : GrayscaleConverterBase {
    public ChannelSelectConverter() {
    }
    /// <summary>
    /// Copies every third byte of the entire source array, starting at index 0, into the
    /// destination from index 0. The offsets, width, height and strides are not used, so the
    /// destination needs at least ceil(source.Length / 3) bytes.
    /// </summary>
    protected override void ExtractFirstChannel(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        int target = 0;
        for (int index = 0; index < source.Length; index += 3) {
            destination[target++] = source[index];
        }
    }
}
internal sealed class Rgb555ToGrayAlphaConverter : GrayscaleConverterBase {
    public Rgb555ToGrayAlphaConverter() {
    }
    /// <summary>
    /// Reads two bytes per pixel, low byte first, and writes a gray byte followed by an opaque
    /// alpha of 255.
    /// </summary>
    protected override void ConvertRgb555ToGray(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceOffset + abov * row;
            int target = row * destinationStride + destinationOffset;
            int offset = 0;
            for (int x = 0; x < width; x++) {
                int packed = source[rowStart + offset] | source[rowStart + offset + 1] << 8;
                // Each 5-bit field is scaled by 255/31 and rounded: 31 gives 255.5, truncated to
                // 255, and 16 gives 131.6 + 0.5, truncated to 132.
                byte red = (byte)(8.225806451612904 * ((packed & 31744) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((packed & 992) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (packed & 31) + 0.5);
                destination[target++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[target++] = 255;
                offset += 2;
            }
        }
    }
}
internal sealed class Bgra32ToGrayConverter : GrayscaleConverterBase {
    public Bgra32ToGrayConverter() {
    }
    /// <summary>
    /// Four source bytes per pixel are read and one gray byte is written; the fourth byte of each
    /// pixel is skipped without being read.
    /// </summary>
    protected override void ConvertBgra32ToGray(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int index = sourceOffset + abov * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++) {
                byte blue = source[index++];
                byte green = source[index++];
                byte red = source[index++];
                index++;
                destination[target++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
internal sealed partial class AlignedBlockCopier : GrayscaleConverterBase {
    public AlignedBlockCopier() {
    }
    /// <summary>
    /// Direct copying is allowed only when aboq equals the source stride abov.
    /// </summary>
    protected override void UpdateDirectCopyFlag() {
        canCopyDirectly = aboq == abov;
    }
    /// <summary>
    /// Copies packed rows unchanged; each row starts reading at sourceOffset whatever the bit
    /// offset is.
    /// </summary>
    protected override void CopyPackedRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        int lastByte = (sourceBitOffset + width * aboy - 1) / 8;
        int firstByte = sourceBitOffset / 8;
        // The single bulk copy needs more than one row, a bit span that begins in byte 0 and ends
        // at byte abow, and matching strides; it copies destinationStride * height bytes in one
        // call.
        bool copyWhole = canCopyDirectly && height > 1 && firstByte == 0 && lastByte == abow;
        if (copyWhole) {
            System.Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, destinationStride * height);
        } else {
            // Otherwise only the bytes touched by the row's bits are copied, one row at a time,
            // stepping the source by abov.
            int byteCount = lastByte - firstByte + 1;
            int index = sourceOffset;
            for (int row = 0; row < height; row++) {
                System.Buffer.BlockCopy(source, index, destination, row * destinationStride + destinationOffset, byteCount);
                index += abov;
            }
        }
    }
}
internal sealed class Bgr24ToRgb24Converter : ColorConverterBase {
    public Bgr24ToRgb24Converter() {
    }
    /// <summary>
    /// Swaps the first and third byte of every three-byte pixel and leaves the middle byte in
    /// place.
    /// </summary>
    protected override void SwapBgrToRgb(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        int stride = bqpo;
        for (int row = 0; row < height; row++) {
            int index = sourceOffset + stride * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++) {
                byte first = source[index++];
                byte second = source[index++];
                byte third = source[index++];
                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
            }
        }
    }
}
internal sealed class Gray8ToGrayAlphaConverter : GrayscaleConverterBase {
    public Gray8ToGrayAlphaConverter() {
    }
    /// <summary>
    /// Reads each row at the source offset and stride and writes it at the destination offset and
    /// stride, two bytes per pixel.
    /// </summary>
    protected override void ExpandGrayToGrayAlpha(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int index = sourceOffset + abov * row;
            int target = row * destinationStride + destinationOffset;
            // index advances in the loop header, while target advances by two in the body.
            for (int x = 0; x < width; x++, index++) {
                destination[target] = source[index];
                destination[target + 1] = 255;
                target += 2;
            }
        }
    }
}
internal sealed class GrayAlphaToRgbConverter : GrayscaleConverterBase {
    public GrayAlphaToRgbConverter() {
    }
    /// <summary>
    /// Reads two bytes per pixel, skips the second, and repeats the first byte three times.
    /// </summary>
    protected override void ExpandGrayToRgb(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int index = sourceOffset + abov * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++) {
                byte gray = source[index++];
                index++;
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
            }
        }
    }
}
internal sealed class Byte8ToFloat32Converter : ColorConverterBase {
    public Byte8ToFloat32Converter() {
    }
    /// <summary>
    /// Converts every byte from sourceOffset to the end of the source array into a 4-byte float.
    /// Width, height and stride are ignored, so the destination needs 4 * (source.Length -
    /// sourceOffset) bytes after destinationOffset; BitConverter produces the bytes in the
    /// machine's byte order.
    /// </summary>
    protected override void ConvertGrayToFloat32(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        int target = destinationOffset;
        for (int index = sourceOffset; index < source.Length; index++) {
            System.Buffer.BlockCopy(System.BitConverter.GetBytes((float)source[index]), 0, destination, target, 4);
            target += 4;
        }
    }
}
internal sealed partial class Rgb16PaletteDecoder : RowReaderBase {
    public Rgb16PaletteDecoder() {
        isRgb565 = false;
    }
    protected override void InitializeFormat() {
        base.InitializeFormat();
        // Runs after the base initialization, then selects the 5-6-5 layout when bqpq matches the
        // mode that bnzx returns; otherwise the 5-5-5 layout is used.
        isRgb565 = bqpq == ColorModeInfoProvider.bnzx();
    }
    protected override void PackPixels(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift) {
        if (isRgb565) {
            PackRgb565(source, sourceOffset, sourceBitOffset, width, height, destination, destinationOffset, destinationStride, startShift);
        } else {
            PackRgb555(source, sourceOffset, sourceBitOffset, width, height, destination, destinationOffset, destinationStride, startShift);
        }
    }
    /// <summary>
    /// Pixels are caim bytes apart and read low byte first; the three 5-bit fields are scaled by
    /// 255/31 before the nearest-palette lookup.
    /// </summary>
    private void PackRgb555(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceOffset + bqpo * row;
            int target = row * destinationStride + destinationOffset;
            int shift = startShift;
            for (int x = 0; x < width; x++) {
                int offset = x * caim;
                int packed = source[rowStart + offset] | source[rowStart + offset + 1] << 8;
                int red = (int)(8.225806451612904 * ((packed & 31744) >> 10) + 0.5);
                int green = (int)(8.225806451612904 * ((packed & 992) >> 5) + 0.5);
                int blue = (int)(8.225806451612904 * (packed & 31) + 0.5);
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int paletteIndex = caij.GetNearestColorIndex(argb);
                // Indexes above caii fall back to bqpy; each index then takes bqpk bits, and shift
                // restarts at caik after every flush.
                if (paletteIndex > caii) {
                    paletteIndex = bqpy;
                }
                pendingByte |= (byte)(paletteIndex << shift);
                shift -= bqpk;
                if (shift < 0 || x + 1 == width) {
                    shift = caik;
                    destination[target++] = pendingByte;
                    pendingByte = 0;
                }
            }
        }
    }
    private void PackRgb565(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceOffset + bqpo * row;
            int target = row * destinationStride + destinationOffset;
            int shift = startShift;
            for (int x = 0; x < width; x++) {
                int offset = x * caim;
                int packed = source[rowStart + offset] | source[rowStart + offset + 1] << 8;
                // Red uses bits 11-15 and green the six bits 5-10; green is scaled by 255/63, so
                // 63 gives 255.0 + 0.5, truncated to 255.
                int red = (int)(8.225806451612904 * ((packed & 63488) >> 11) + 0.5);
                int green = (int)(4.0476190476190474 * ((packed & 2016) >> 5) + 0.5);
                int blue = (int)(8.225806451612904 * (packed & 31) + 0.5);
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int paletteIndex = caij.GetNearestColorIndex(argb);
                if (paletteIndex > caii) {
                    paletteIndex = bqpy;
                }
                pendingByte |= (byte)(paletteIndex << shift);
                shift -= bqpk;
                if (shift < 0 || x + 1 == width) {
                    shift = caik;
                    destination[target++] = pendingByte;
                    pendingByte = 0;
                }
            }
        }
    }
}
[MarkerAttribute]
internal sealed partial class InvertedColorPaletteLoader : PsdImageBase {
    /// <summary>
    /// Unlike PsdChannelTransform, it has no catch here; FindPalette disposes the object itself
    /// before throwing.
    /// </summary>
    internal InvertedColorPaletteLoader(ImageSource source, IImageOption[] options) : base(source, (ZenviNor.IColorPalette)null, options) {
        aqfd(options);
        FindPalette(options);
    }
    /// <summary>
    /// Stores the start and end coordinates as the four edges, passes a rectangle at the origin
    /// with the block's size and the pixels to the base routine, then inverts the pixels in place.
    /// </summary>
    internal override PixelBlock<int[], ZenviNor.Rectangle> ProcessInvertedPixels(ZenviNor.Rectangle bounds, int[] pixels, ZenviNor.Point start, ZenviNor.Point end) {
        aqfw(end.X);
        aqfs(start.X);
        aqfq(start.Y);
        aqfu(end.Y);
        __nf0d280c3a8ec96f1f5d21041(new ZenviNor.Rectangle(0, 0, bounds.Width, bounds.Height), pixels);
        InvertPixels(pixels);
        return new PixelBlock<int[], ZenviNor.Rectangle>(pixels, bounds);
    }
    /// <summary>
    /// Bitwise NOT on the three color channels, for example 0x10 becomes 0xEF; alpha is kept.
    /// </summary>
    internal void InvertPixels(int[] pixels) {
        for (int i = 0; i < pixels.Length; i++) {
            byte first, second, third, alpha;
            ColorBitUtils.dduw(pixels[i], out first, out second, out third, out alpha);
            pixels[i] = ColorBitUtils.ddvd((byte)~first, (byte)~second, (byte)~third, alpha);
        }
    }
    private void FindPalette(IImageOption[] options) {
        foreach (IImageOption option in options) {
            if (option is ColorPalette) {
                palette = (ColorPalette)option;
            }
        }
        if (palette == null) {
            Dispose();
            throw new PsdImageException(ResourceStrings.uvc(-646551600));
        }
    }
}
internal partial class LzwBitWriter : BitStreamEncoderBase {
    /// <summary>
    /// Uses a one-byte length prefix, default byte order, no row padding, no palette and a
    /// transparent index of -1.
    /// </summary>
    public LzwBitWriter(OutputStreamSink outputSink, int bitsPerPixel) : this(outputSink, bitsPerPixel, 1, default(ByteOrderOption), 0, (ZenviNor.IColorPalette)null, -1) {
    }
    /// <summary>
    /// The buffer holds the length prefix plus up to 255 data bytes; blockOffset starts just past
    /// the prefix, so an empty block has blockOffset == blockSize.
    /// </summary>
    protected LzwBitWriter(OutputStreamSink outputSink, int bitsPerPixel, int blockHeaderSize, ByteOrderOption byteOrder, int rowPadding, ZenviNor.IColorPalette colorPalette, int transparentIndex) : base(bitsPerPixel, byteOrder, rowPadding, colorPalette, transparentIndex) {
        blockSize = 1;
        if (outputSink == null) {
            throw new System.ArgumentNullException(ResourceStrings.uvc(-646513814));
        }
        sink = outputSink;
        blockSize = blockHeaderSize;
        buffer = new byte[255 + blockSize];
        blockOffset = blockSize;
        bufferLimit = buffer.Length;
    }
    protected byte[] GetBuffer() {
        return buffer;
    }
    protected OutputStreamSink GetSink() {
        return sink;
    }
    /// <summary>
    /// After the base handling, flushes whatever remains, writes a single zero byte through
    /// WriteEndBlock, and then passes the code on to the sink.
    /// </summary>
    public override void EmitCode(int code) {
        base.EmitCode(code);
        alcs(coar());
        if (blockOffset != blockSize) {
            if (bitCount != 0) {
                // A last partial byte is appended if the buffer has room; if the buffer is full,
                // the full block is written and the partial byte follows as its own block.
                if (blockOffset < bufferLimit) {
                    buffer[blockOffset++] = (byte)bitBuffer;
                    WriteBlock(blockOffset - blockSize);
                } else {
                    WriteBlock(blockOffset - blockSize);
                    WritePendingBits();
                }
            } else {
                WriteBlock(blockOffset - blockSize);
            }
        } else if (bitCount != 0) {
            WritePendingBits();
        }
        WriteEndBlock();
        sink.__n51305831ccd0e4a131fe81a3(code);
    }
    /// <summary>
    /// Appends the masked code above the bits already pending and moves each complete byte into the
    /// buffer, low bits first. Example: 5 pending bits plus a 9-bit code make 14, so one byte goes
    /// out and 6 bits stay pending.
    /// </summary>
    protected override void AddBits(int code) {
        code &= coax();
        bitBuffer |= code << bitCount;
        bitCount += coav();
        while (bitCount >= 8) {
            if (blockOffset < bufferLimit) {
                buffer[blockOffset++] = (byte)bitBuffer;
                bitBuffer >>= 8;
                bitCount -= 8;
            } else {
                WriteBlock(blockOffset - blockSize);
                blockOffset = blockSize;
            }
        }
    }
    protected virtual void WriteBlock(int length) {
        // The length goes into byte 0, and that byte plus length data bytes are written.
        buffer[0] = (byte)length;
        sink.__n527f4ae1ff17b1c1f033cc36(buffer, length + 1);
    }
    protected virtual void WriteEndBlock() {
        sink.__n527f4ae1ff17b1c1f033cc36(new byte[1], 1);
    }
    /// <summary>
    /// Writes the remaining partial byte, preceded by a length byte of 1 when blocks carry a
    /// prefix.
    /// </summary>
    private void WritePendingBits() {
        byte[] data;
        if (blockSize > 0) {
            data = new byte[2];
            data[0] = 1;
            data[1] = (byte)bitBuffer;
        } else {
            data = new byte[1];
            data[0] = (byte)bitBuffer;
        }
        sink.__n527f4ae1ff17b1c1f033cc36(data, data.Length);
    }
}
