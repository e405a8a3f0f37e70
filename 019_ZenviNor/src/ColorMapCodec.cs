/*
 * Builds and parses color-map settings held in a ShadingState. CreateColorMap returns a preset
 * state. ParseColorMap reads a six-byte header of model, binding mode, depth and three component
 * sizes that must match. It then passes the rest of the stream to one body reader chosen by model,
 * and attaches a palette built either from a fixed table or from a color cube spanning the red,
 * green and blue ranges that reader stored. The other byte-array readers each fill one more part
 * of an existing state, and return without change when the input length is outside what they
 * accept.
 */
using System;

internal sealed class ColorMapCodec
{
    /// <summary>
    /// Kind -3 pairs ColorPalette6 with model 1, and kind 3 pairs ColorPalette7 with model 0. The
    /// repeat count is then taken from the color count of the shape chosen by one of these two
    /// branches.
    /// </summary>
    public static ShadingState CreateColorMap(int kind)
    {
        ShadingState state = new ShadingState(true);
        if (kind == -3)
        {
            state.SetShape(new ColorPalette6());
            state.SetTransform((ColorModel3)1);
        }

        if (kind == 3)
        {
            state.SetShape(new ColorPalette7());
            state.SetTransform((ColorModel3)0);
        }

        state.SetRepeat(state.GetShape().GetColorCount());
        return state;
    }

    public static ShadingState ParseColorMap(byte[] data)
    {
        ShadingState state = new ShadingState(false);
        BinaryStreamReader reader;
        ColorModel3 model;
        VersionedItems palette;
        int depth, componentSize;
        // Null input returns null before any state is filled; a parsed state is returned only
        // after its palette has been attached.
        if (data == null) return null;

        reader = new BinaryStreamReader(new System.IO.MemoryStream(data));
        // Masking keeps each header value within 0-255 before it is cast to an enum or stored.
        int modelValue = reader.ReadByte() & 255;
        state.SetTransform((ColorModel3)modelValue);
        int modeValue = reader.ReadByte() & 255;
        state.SetBinding((ColorMode3)modeValue);
        depth = reader.ReadByte() & 255;
        state.SetRepeat(depth);
        componentSize = reader.ReadByte() & 255;
        state.SetComponentSize(componentSize);
        int secondSize = reader.ReadByte() & 255;
        int thirdSize = reader.ReadByte() & 255;
        // All three component sizes must match, or a SystemException is thrown before any body is
        // read; for example, sizes 8, 8 and 16 fail.
        if (componentSize != secondSize || componentSize != thirdSize)
        {
            throw new System.SystemException(ResourceStrings2.GetString(-922806338));
        }

        // At most one body reader runs: models 0 and 1 read levels, 3 reads balance, 2 reads
        // curves and 4 reads selective color. For any other model nothing past the header is read,
        // and the ranges stay as the new state holds them.
        model = state.GetTransform();
        if (model.Equals((ColorModel3)0) || model.Equals((ColorModel3)1))
        {
            ReadColorLevels(state, reader);
        }
        else
        {
            model = state.GetTransform();
            if (model.Equals((ColorModel3)3))
            {
                ReadColorBalance(state, reader);
            }
            else
            {
                model = state.GetTransform();
                if (model.Equals((ColorModel3)2))
                {
                    ReadCurvesAdjustment(state, reader);
                }
                else
                {
                    model = state.GetTransform();
                    if (model.Equals((ColorModel3)4))
                    {
                        ReadSelectiveColor(state, reader);
                    }
                }
            }
        }

        palette = null;
        model = state.GetTransform();
        // Models 0 and 1 with depth up to 8 get a fixed palette. Every other case builds a color
        // cube from the six range values, so the body must be read first. For example, model 0
        // with depth 16 goes to the cube, where 2^16 is capped at 256.
        if ((model.Equals((ColorModel3)0) || model.Equals((ColorModel3)1)) && depth <= 8)
        {
            palette = CreatePaletteForMode(depth, state.GetTransform());
        }
        else
        {
            palette = CreateColorCube(depth, state.GetMinRed(), state.GetMaxRed(), state.GetMinGreen(), state.GetMaxGreen(), state.GetMinBlue(), state.GetMaxBlue());
        }

        // Binding modes 0 and 1 version the palette with the repeat count, which is the header's
        // depth byte. Other modes use three times the slot value, so slot 4 gives version 12.
        if (state.GetBinding().Equals((ColorMode3)1) || state.GetBinding().Equals((ColorMode3)0))
        {
            palette.SetVersion(state.GetRepeat());
        }
        else
        {
            palette.SetVersion(3 * state.GetSlot());
        }

        state.SetShape(palette);
        return state;
    }

    public static void ReadPaletteTable(byte[] data, ShadingState state)
    {
        int index;
        byte[] layerData;
        // Null input, or a table shorter than 7 or longer than 32768 bytes, is ignored and leaves
        // the state's layers unchanged.
        if (data == null || data.Length < 7 || data.Length > 32768) return;
        BinaryStreamReader reader = new BinaryStreamReader(new System.IO.MemoryStream(data));
        // The first byte is skipped; the second gives the layer count, 0-255.
        reader.ReadByte();
        int count = reader.ReadByte() & 255;
        RawRecord[] layers = new RawRecord[count];
        try
        {
            for (index = 0; index < count; index++)
            {
                // Each layer starts with a big-endian 16-bit width and height followed by
                // width*height bytes, so a 4 by 3 layer is followed by 12 bytes.
                int width = reader.ReadBigEndianUInt16();
                int height = reader.ReadBigEndianUInt16();
                // Each layer is width times height bytes; a layer larger than the whole table
                // cannot be read from it.
                if ((long)width * height > data.Length) throw new System.IO.EndOfStreamException();
                layerData = new byte[width * height];
                reader.ReadInto(layerData, 0, layerData.Length);
                layers[index] = new RawRecord(width, height, layerData);
            }
        }
        catch (System.IO.IOException ex)
        {
            // Any IOException from the loop, including the EndOfStreamException above, is rethrown
            // as a SystemException. Because layers are stored only after the loop, a failure
            // leaves the state's previous layers in place.
            throw new System.SystemException(ex.Message, ex);
        }
        state.SetLayers(layers);
    }

    public static void ReadRange(byte[] data, ShadingState state)
    {
        // Accepts exactly 8 bytes: a big-endian float scale, then a big-endian float bias. Any
        // other length changes nothing.
        if (data == null || data.Length != 8) return;
        BinaryStreamReader reader = new BinaryStreamReader(new System.IO.MemoryStream(data));
        state.SetScale(reader.ReadBigEndianSingle());
        state.SetBias(reader.ReadBigEndianSingle());
    }

    public static void ReadLookupTable(byte[] data, ShadingState state)
    {
        BinaryStreamReader reader;
        // Only null, empty or exactly 770-byte input is accepted; other lengths return without
        // touching the pattern.
        if (data != null && data.Length != 0 && data.Length != 770) return;

        // Null or empty input replaces the current pattern with a default ImageBlob2 rather than
        // keeping the old one.
        if (data == null || data.Length == 0)
        {
            state.SetPattern(new ImageBlob2());
            return;
        }

        reader = new BinaryStreamReader(new System.IO.MemoryStream(data));
        // The layout is one model byte, one skipped byte and a 768-byte table; 1 + 1 + 768 gives
        // the 770 checked above.
        int modelValue = reader.ReadByte() & 255;
        reader.ReadByte();
        byte[] table = new byte[768];
        try
        {
            reader.ReadInto(table, 0, table.Length);
        }
        catch (System.IO.IOException ex)
        {
            // An IOException during the table read is rethrown as a SystemException, and the
            // pattern is not replaced.
            throw new System.SystemException(ex.Message, ex);
        }
        state.SetPattern(new ImageBlob2((ColorModel3)modelValue, table));
    }

    public static void ReadParameter(byte[] data, ShadingState state)
    {
        int kind;
        // Needs at least 3 bytes: byte 0 is skipped, byte 1 selects the field and byte 2 is its
        // value. Bytes past the third are ignored.
        if (data == null || data.Length < 3) return;
        BinaryStreamReader reader = new BinaryStreamReader(new System.IO.MemoryStream(data));
        reader.ReadByte();
        int kindValue = reader.ReadByte() & 255;
        kind = kindValue;
        byte rawValue = reader.ReadByte();
        // The byte widens to 0-255 with no sign extension, so a raw 0xFF stores 255.
        int value = rawValue;

        // Kinds 2 and 5, like unknown kinds, are accepted but change nothing.
        switch (kind)
        {
            default:
                return;
            case 0:
                state.SetLevel(value);
                break;
            case 1:
                state.SetDepth(value);
                break;
            case 3:
                state.SetSource((FilterKind3)value);
                break;
            case 4:
                state.SetMaterial((ChannelKind3)value);
                break;
            case 2:
            case 5:
                break;
        }
    }

    internal static void ReadColorLevels(ShadingState state, BinaryStreamReader reader)
    {
        // The six 16-bit levels are read only when the stream holds more than the 6-byte header.
        // Their order is max red, green and blue, then min red, green and blue, unlike the float
        // readers, which alternate min and max per channel.
        if (reader.GetBaseStream().Length > 6L)
        {
            state.SetMaxRed(reader.ReadBigEndianInt16());
            state.SetMaxGreen(reader.ReadBigEndianInt16());
            state.SetMaxBlue(reader.ReadBigEndianInt16());
            state.SetMinRed(reader.ReadBigEndianInt16());
            state.SetMinGreen(reader.ReadBigEndianInt16());
            state.SetMinBlue(reader.ReadBigEndianInt16());
        }
    }

    internal static void ReadColorBalance(ShadingState state, BinaryStreamReader reader)
    {
        // A 6-byte stream holds only the header, so fixed defaults are used: red 0 to 100, green
        // and blue -100 to 100.
        if (reader.GetBaseStream().Length == 6L)
        {
            state.SetMinRed(0);
            state.SetMaxRed(100);
            state.SetMinGreen(-100);
            state.SetMaxGreen(100);
            state.SetMinBlue(-100);
            state.SetMaxBlue(100);
            return;
        }

        // Otherwise six big-endian floats follow as min/max pairs for red, green and blue.
        state.SetMinRed(reader.ReadBigEndianSingle());
        state.SetMaxRed(reader.ReadBigEndianSingle());
        state.SetMinGreen(reader.ReadBigEndianSingle());
        state.SetMaxGreen(reader.ReadBigEndianSingle());
        state.SetMinBlue(reader.ReadBigEndianSingle());
        state.SetMaxBlue(reader.ReadBigEndianSingle());
    }

    internal static void ReadCurvesAdjustment(ShadingState state, BinaryStreamReader reader)
    {
        // Header-only input sets every channel's range to 0-1.
        if (reader.GetBaseStream().Length == 6L)
        {
            state.SetMinRed(0);
            state.SetMaxRed(1);
            state.SetMinGreen(0);
            state.SetMaxGreen(1);
            state.SetMinBlue(0);
            state.SetMaxBlue(1);
            return;
        }

        float[] coefficients = new float[4];
        float[] values = new float[4];
        float[] samples = new float[3];
        float[] offsets = new float[3];
        // Coefficient and value floats are interleaved as four pairs (32 bytes). Three interleaved
        // sample/offset pairs (24 bytes) and the six range floats (24 bytes) follow, 80 bytes
        // after the header in all.
        for (int c = 0; c < 4; c++)
        {
            coefficients[c] = reader.ReadBigEndianSingle();
            values[c] = reader.ReadBigEndianSingle();
        }

        state.SetCoefficients(coefficients);
        state.SetValues(values);
        for (int g = 0; g < 3; g++)
        {
            samples[g] = reader.ReadBigEndianSingle();
            offsets[g] = reader.ReadBigEndianSingle();
        }

        state.SetSamples(samples);
        state.SetOffsets(offsets);
        state.SetMinRed(reader.ReadBigEndianSingle());
        state.SetMaxRed(reader.ReadBigEndianSingle());
        state.SetMinGreen(reader.ReadBigEndianSingle());
        state.SetMaxGreen(reader.ReadBigEndianSingle());
        state.SetMinBlue(reader.ReadBigEndianSingle());
        state.SetMaxBlue(reader.ReadBigEndianSingle());
    }

    internal static void ReadSelectiveColor(ShadingState state, BinaryStreamReader reader)
    {
        // Header-only defaults: red 0 to 1, green -0.89 to 0.89, blue -0.7 to 0.7.
        if (reader.GetBaseStream().Length == 6L)
        {
            state.SetMinRed(0);
            state.SetMaxRed(1);
            state.SetMinGreen(-0.89f);
            state.SetMaxGreen(0.89f);
            state.SetMinBlue(-0.7f);
            state.SetMaxBlue(0.7f);
            return;
        }

        // The body order differs from curves: nine matrix floats, then the six range floats, then
        // four coefficient/value pairs and three sample/offset pairs. That is 9+6+8+6 = 29 floats,
        // or 116 bytes.
        float[] matrix = new float[9];
        // Coefficients and values have five slots, but only the first four are read from the
        // stream, so the fifth keeps its default of zero.
        float[] coefficients = new float[5];
        float[] values = new float[5];
        float[] samples = new float[3];
        float[] offsets = new float[3];
        for (int i = 0; i < 9; i++)
        {
            matrix[i] = reader.ReadBigEndianSingle();
        }

        state.SetMatrix(matrix);
        state.SetMinRed(reader.ReadBigEndianSingle());
        state.SetMaxRed(reader.ReadBigEndianSingle());
        state.SetMinGreen(reader.ReadBigEndianSingle());
        state.SetMaxGreen(reader.ReadBigEndianSingle());
        state.SetMinBlue(reader.ReadBigEndianSingle());
        state.SetMaxBlue(reader.ReadBigEndianSingle());
        for (int c = 0; c < 4; c++)
        {
            coefficients[c] = reader.ReadBigEndianSingle();
            values[c] = reader.ReadBigEndianSingle();
        }

        state.SetCoefficients(coefficients);
        state.SetValues(values);
        for (int g = 0; g < 3; g++)
        {
            samples[g] = reader.ReadBigEndianSingle();
            offsets[g] = reader.ReadBigEndianSingle();
        }

        state.SetSamples(samples);
        state.Offsets = offsets;
    }

    public static VersionedItems CreatePaletteForMode(int depth, ColorModel3 model)
    {
        // Model 0 maps depth 1, 2 and 8 to their own tables and any other depth to ColorPalette7.
        // Model 1 maps depth 1 and 2 and falls back to ColorPalette6, so model 1 at depth 8 gets
        // ColorPalette6.
        ColorTableBase table = null;
        if (model.Equals((ColorModel3)0))
        {
            if (depth == 1)
            {
                table = new MonochromePalette();
                return new VersionedItems(table.GetColors());
            }

            if (depth == 2)
            {
                table = new PaletteColorTable();
                return new VersionedItems(table.GetColors());
            }

            if (depth == 8)
            {
                table = new PaletteCache();
                return new VersionedItems(table.GetColors());
            }

            table = new ColorPalette7();
            return new VersionedItems(table.GetColors());
        }

        if (model.Equals((ColorModel3)1))
        {
            if (depth == 1)
            {
                table = new MonochromePalette();
                return new VersionedItems(table.GetColors());
            }

            if (depth == 2)
            {
                table = new RasterPalette();
                return new VersionedItems(table.GetColors());
            }

            table = new ColorPalette6();
            return new VersionedItems(table.GetColors());
        }

        return new VersionedItems(table.GetColors());
    }

    public static VersionedItems CreatePaletteFromBytes(int version, ColorModel3 model, byte[] data)
    {
        Color5[] colors = null;
        // Model 0 turns each three bytes into one color: 9 bytes become three colors from bytes
        // 0-2, 3-5 and 6-8.
        if ((int)model == 0)
        {
            // Model 0 reads packed RGB triples; a trailing partial triple is ignored.
            colors = new Color5[data.Length / OpcodeLookup.LookupFirst((ColorModel3)0)];
            for (int i = 0; i + 2 < data.Length; i += 3)
            {
                Color5 color = new Color5(data[i] & 255, data[i + 1] & 255, data[i + 2] & 255);
                colors[i / 3] = color;
            }

            VersionedItems result = new VersionedItems(colors);
            result.SetVersion(version);
            return result;
        }

        // Model 7 makes one gray per byte by repeating the byte in all three components, so 0x80
        // gives (128, 128, 128).
        if (model == (ColorModel3)7)
        {
            colors = new Color5[data.Length / OpcodeLookup.LookupFirst((ColorModel3)7)];
            for (int k = 0; k < data.Length; k++)
            {
                Color5 color = new Color5(data[k] & 255, data[k] & 255, data[k] & 255);
                colors[k] = color;
            }

            VersionedItems result = new VersionedItems(colors);
            result.SetVersion(version);
            return result;
        }

        // Models other than 0 and 7 throw NotSupportedException.
        throw new System.NotSupportedException(ResourceStrings2.GetString(-922806429));
    }

    public static VersionedItems CreateColorCube(int bits, float minRed, float maxRed, float minGreen, float maxGreen, float minBlue, float maxBlue)
    {
        // 2^bits is capped at 256, and the cube below is filled only when the count is 256; for
        // example, bits 16 gives 65536, which is capped to 256.
        int count = (int)Math.Pow(2, bits);
        if (count > 256)
        {
            count = 256;
        }
        else
        {
            if (count < 256)
            {
                Color5[] empty = new Color5[count];
                return new VersionedItems(empty);
            }
        }

        int index;
        Color5[] colors = new Color5[count];
        float red, green, blue;
        int steps;
        // Each step is the channel range divided by count-1, that is 255 parts for count 256.
        float redStep = (maxRed - minRed) / (count - 1);
        float greenStep = (maxGreen - minGreen) / (count - 1);
        float blueStep = (maxBlue - minBlue) / (count - 1);
        // For count 256 the cube side is round(6.35) - 1 = 5 intervals, so each stride is 256/5 =
        // 51. One channel move is then 51 * range/255 = range/5, giving at most six values per
        // channel.
        steps = (int)Math.Round(Math.Pow(count, 1.0 / 3.0)) - 1;
        int redStride = count / steps;
        int greenStride = count / steps;
        int blueStride = count / steps;
        index = 0;
        for (red = minRed; red <= maxRed && index < count; red += redStride * redStep)
        {
            for (green = minGreen; green <= maxGreen && index < count; green += greenStride * greenStep)
            {
                for (blue = minBlue; blue <= maxBlue && index < count; blue += blueStride * blueStep)
                {
                    colors[index++] = new Color5(red, green, blue);
                }
            }
        }

        // Six values per channel give at most 216 colors, so the array is cut down to the colors
        // actually produced.
        if (index < 255)
        {
            Color5[] trimmed = new Color5[index];
            Array.Copy(colors, trimmed, index);
            colors = trimmed;
        }

        return new VersionedItems(colors);
    }

    public static VersionedItems CreateGrayscalePalette(int bits)
    {
        int count = (int)Math.Pow(2, bits);
        if (count > 256)
        {
            count = 256;
        }
        else
        {
            if (count < 32)
            {
                Color5[] empty = new Color5[count];
                return new VersionedItems(empty);
            }
        }

        int level, index;
        Color5[] colors = new Color5[count];
        // The step spaces gray levels evenly from 0: bits 6 gives count 64, step 4 and levels 0,
        // 4, ... 252.
        int step = 256 / count;
        index = 0;
        for (level = 0; level < count; level += step)
        {
            colors[index++] = new Color5(level, level, level);
        }

        // For counts below 256 the copy keeps the same length as the filled part. Count 256 fills
        // all 256 entries and skips the copy.
        if (index < 255)
        {
            Color5[] trimmed = new Color5[index];
            Array.Copy(colors, trimmed, index);
            colors = trimmed;
        }

        return new VersionedItems(colors);
    }

    public static ColorTableBase CreateQuantizer(int colorCount, float minRed, float maxRed, float minGreen, float maxGreen, float minBlue, float maxBlue)
    {
        // Counts 2, 4 and 8 get fixed palettes; any other count goes to a color cube.
        if (colorCount == 2) return new ColorPalette3();

        if (colorCount == 4) return new IndexedColorPalette();

        if (colorCount == 8) return new StandardPalette();

        // Rounds colorCount up to a power of two. Halving 20 gives 10, 5 and 2, so bits reaches 4,
        // and since 16 < 20 it becomes 5.
        int bits = 1;
        int remaining = colorCount;
        while ((remaining = remaining / 2) >= 2)
        {
            bits++;
        }

        if (Math.Pow(2, bits) < colorCount)
        {
            bits++;
        }

        return CreateColorCube(bits, minRed, maxRed, minGreen, maxGreen, minBlue, maxBlue);
    }

    public static ColorTableBase CopyPalette(ShadingState state)
    {
        ColorTableBase target = new StandardPalette();
        ColorTableBase source = state.GetShape();
        // Copies index by index up to the shorter of the two color arrays, so surplus source
        // colors are dropped.
        for (int g = 0; g < source.GetColors().Length && g < target.GetColors().Length; g++)
        {
            target.GetColors()[g] = source.GetColors()[g];
        }

        return target;
    }

    [System.STAThreadAttribute()]
    public static void Main(string[] args)
    {
        // Repeated integer square roots of 256 run 16, 4, 2 and then 1, doubling the result three
        // times, so 8 is printed.
        int result = 1;
        int value = 256;
        while ((value = (int)Math.Sqrt(value)) >= 2)
        {
            result *= 2;
        }

        System.Console.Out.WriteLine(result);
    }
}
