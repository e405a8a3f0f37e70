/*
 * Converts block-interleaved image bytes into full-width strips of per-pixel samples, flattens
 * filter operations into literal glyphs, and matches keys against a table of string pairs.
 * TiledBitmapDecoder sizes data with TileCount and GetByteCount, then EnumerateTiles walks the
 * source one strip at a time and writes each strip into a cached buffer from GetBuffer.
 * NodeFlattener2 turns a FilterOperation into a single glyph and stores the glyphs on the
 * operation in order. ContentTypeTable returns the value of the first pair whose key agrees with
 * the given key over their shared length.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class TiledBitmapDecoder : ImageSourceBase, IDimensionalSource
{
    [SpecialName]

    public int TileCount()
    {
        // In block mode, a block holds amgg*amgh first-channel samples, the same count for each of
        // amgm extra channels, and two shared bytes; a 2x2 block with one extra channel is 4*2+2 =
        // 10 bytes.
        int blockSize = amgs() ? amgg * amgh * (1 + amgm) + 2 : ImageMath.blpl(amgr());
        return blockSize;
    }

    [SpecialName]

    public long ByteLength()
    {
        return GetByteCount(amgi, amgj);
    }

    public IEnumerable<byte[]> EnumerateTiles(byte[] source, int offset, int length)
    {
        // A 1x1 block yields the whole source array unchanged, before the range check, so offset
        // and length are ignored.
        if (amgh * amgg == 1)
        {
            yield return source;
            yield break;
        }

        if (offset < 0 || offset + length > source.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.abpd(-1713730829), ResourceStrings.abpd(-1713493350));
        }

        // A strip is one full-width row of blocks, amgh pixel rows tall, and length must hold a
        // whole number of strips.
        int stripByteCount = (int)GetByteCount(amgi, amgh);

        if ((length % stripByteCount) != 0)
        {
            throw new ArgumentException(ResourceStrings.abpd(-1713375511), ResourceStrings.abpd(-1713730829));
        }

        int extraChannels = amgm;
        int pixelSize = 3 + extraChannels;
        int blockWidth = amgg;
        int blockHeight = amgh;
        int samplesPerBlock = blockWidth * blockHeight;
        byte[] buffer = GetBuffer(pixelSize);
        // Each block stores its first-channel samples first, then the two shared bytes, then each
        // extra channel as its own run of samplesPerBlock bytes.
        int firstChromaIndex = samplesPerBlock;
        int secondChromaIndex = firstChromaIndex + 1;
        int blockTail = extraChannels * samplesPerBlock + 2;
        int stripCount = length / stripByteCount;

        for (int strip = 0; strip < stripCount; strip++)
        {
            for (int block = 0; block < amgk; block++)
            {
                byte firstChroma = source[offset + firstChromaIndex];
                byte secondChroma = source[offset + secondChromaIndex];

                for (int y = 0; y < blockHeight; y++)
                {
                    for (int x = 0; x < blockWidth; x++)
                    {
                        int column = blockWidth * block + x;
                        int target = pixelSize * (column + amgi * y);
                        buffer[target] = source[offset];
                        buffer[target + 1] = firstChroma;
                        buffer[target + 2] = secondChroma;

                        for (int channel = 0; channel < extraChannels; channel++)
                        {
                            // Because offset advances once per pixel, this reads the same pixel's
                            // sample from extra channel plane number channel, skipping past the
                            // two shared bytes.
                            buffer[target + 3 + channel] = source[offset + (channel + 1) * samplesPerBlock + 2];
                        }

                        offset++;
                    }
                }

                // The pixel loops moved offset by samplesPerBlock, so adding blockTail reaches the
                // next block: 4 + (4+2) = 10 bytes for a 2x2 block with one extra channel,
                // matching TileCount.
                offset += blockTail;
            }

            // Every strip is yielded in the same buffer, which the next strip overwrites, so a
            // caller must copy a strip before advancing.
            yield return buffer;
        }
    }

    public long GetByteCount(int width, int rows)
    {
        if (!amgs())
        {
            return ImageMath.blpl(width * amgr()) * rows;
        }

        if (0 != width % amgg || 0 != rows % amgh)
        {
            throw new ArgumentException(ResourceStrings.abpd(-1713375609));
        }

        var blocksAcross = width / amgg;
        var blocksDown = rows / amgh;

        // With 2x2 blocks, no extra channels, width 8 and 4 rows: 4 * 2 * 6 = 48 bytes.
        return blocksAcross * blocksDown * TileCount();
    }

    public long GetByteCount(int length)
    {
        if (!amgs())
        {
            return length;
        }

        // Integer division drops any partial row, so only whole rows of amgn are sized.
        int rows = length / amgn;

        return GetByteCount(amgi, rows);
    }

    private byte[] GetBuffer(int pixelSize)
    {
        int size = amgi * amgh * pixelSize;

        // The cached array is reused only when its length matches, so alternating sizes allocate
        // on every call.
        bool reusable = amgo != null && amgo.Length == size;
        byte[] buffer;

        if (reusable)
        {
            buffer = amgo;
        }
        else
        {
            buffer = amgo = new byte[size];
        }

        return buffer;
    }
}

internal sealed class NodeFlattener2 : GlyphLayoutBase
{
    protected override Glyph CreateGlyphRun(string text, FontState font, OperationContext context)
    {
        string value = text;

        // The font and context are not used; the text becomes a literal node paired with '\0'.
        return new LiteralNode(value, '\0');
    }

    public override IEnumerable<Glyph> EnumerateGlyphs(FilterOperationBase operation)
    {
        // A FilterOperation produces exactly one glyph, and every other operation defers to the
        // base enumeration.
        if (operation is FilterOperation)
        {
            yield return CreateGlyphRun(operation.bslw(), operation.bsly());
            yield break;
        }

        foreach (Glyph glyph in base.EnumerateGlyphs(operation))
        {
            yield return glyph;
        }
    }

    public override void RenderRun(FilterOperationBase operation)
    {
        Glyph glyph = default;
        int index = 0;
        // Glyphs are stored at positions 0, 1, 2 and so on in enumeration order, each after being
        // given operation.bsly().
        foreach (Glyph item in EnumerateGlyphs(operation))
        {
            glyph = item;
            glyph.__nce8c39e45d63244c5b0b5f13(operation.bsly());
            operation.bsme(index++, glyph);
        }
    }

    protected override string ToText(char value, FontState font)
    {
        string text = base.ToText(value, font);

        // The base text is reduced to a single character, which is returned as a one-character
        // string.
        char result = StringOps.atnv(text, ResourceStrings.abpd(-1713776946));

        return result.ToString();
    }
}

internal sealed class ContentTypeTable : ContentTypeBase
{
    public static readonly byte[] PrefixBytes = new byte[] { 197, 208, 211, 198 };

    public static readonly byte[] SuffixBytes = new byte[] { 37, 33 };

    public static string Lookup(KeyBytes key)
    {
        foreach (KeyValuePair<string, string> pair in EnumeratePairs())
        {
            bool matches = true;

            // Only the first min(entry length, key length) positions are compared, so either one
            // being a prefix of the other counts as a match, and a zero-length key matches the
            // first entry.
            for (int index = 0; index < Math.Min(pair.Key.Length, key.cfon()); index++)
            {
                if (pair.Key[index] != key[index])
                {
                    matches = false;
                    break;
                }
            }

            if (matches)
            {
                return pair.Value;
            }
        }

        return null;
    }

    public static IEnumerable<KeyValuePair<string, string>> EnumeratePairs()
    {
        // The table holds a single pair, so Lookup can return only this value or null.
        yield return new KeyValuePair<string, string>(ResourceStrings.abpd(-1713444563), ResourceStrings.abpd(-1713444575));
    }

    public override ContentTypeBase CreateEmpty() => throw new NotSupportedException();
}
