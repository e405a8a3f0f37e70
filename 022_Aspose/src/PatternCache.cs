/*
 * Builds and caches 8x8 hatch pattern images from a table of eight-byte rows loaded once from an
 * embedded resource. Each pattern takes its eight bytes at the style's offset and picks one of two
 * brush colors per pixel by bit. It then encodes the matrix and caches the bytes under a key made
 * of the style and both colors.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class PatternCache
{
    private static readonly byte[] patternData;
    private static readonly System.Collections.Hashtable cache = new System.Collections.Hashtable();
    private static readonly object syncRoot = new object();

    static PatternCache()
    {
        using (Stream a = EnvironmentUtil.OpenManifestResource(StringTable.DecodeString(2109573236)))
        {
            patternData = new byte[a.Length];
            a.Read(patternData, 0, patternData.Length);
        }
    }

    private PatternCache()
    {
    }

    public static byte[] GetPattern(HatchBrushData a)
    {
        string b = GetCacheKey(a);
        byte[] c;
        lock (syncRoot)
        {
            c = (byte[])cache[b];
        }

        // The lookup repeats under the lock because another thread may have built the same pattern
        // between the two locked sections; the second check prevents a duplicate build.
        if (c == null)
        {
            lock (syncRoot)
            {
                c = (byte[])cache[b];
                if (c == null)
                {
                    c = CreatePattern(a);
                    cache[b] = c;
                }
            }
        }

        return c;
    }

    private static byte[] CreatePattern(HatchBrushData a)
    {
        byte[] b = new byte[8];
        // The style value times eight is the byte offset, so style 3 reads bytes 24 to 31.
        Array.Copy(patternData, (int)a.zof() * 8, b, 0, 8);
        using (BitMatrix c = new BitMatrix(8, 8))
        {
            for (int d = 0; d < 8; d++)
            {
                for (int i = 0; i < 8; i++)
                {
                    RgbColor color;
                    // Bits are tested from the most significant, so bit 7 of row byte d maps to
                    // column 0. Rows are passed as 7 - d.
                    if ((b[d] & (128 >> i)) > 0)
                    {
                        color = a.asph();
                    }
                    else
                    {
                        color = a.zog();
                    }
                    c.ldn(i, 7 - d, color);
                }
            }

            MemoryStream r = new MemoryStream();
            c.ldn(r, CompressionKind.Raw);

            return StringUtil.aukt(r);
        }

    }
    
    private static string GetCacheKey(HatchBrushData a)
    {
        return string.Format(StringTable.DecodeString(2109575070), a.zof(), a.zog().ahfz(), a.asph().ahfz());
    }
    
}
