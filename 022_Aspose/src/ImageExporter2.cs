/*
 * Writes a compact index table built from InputCurve: a zero byte, a count, and then, for each
 * value from 1 to count, the index that holds that value, or zero. Example: an InputCurve of {0,
 * 3, 0, 1} yields the bytes 0, 3, 3, 0, 1.
 */
using System.Collections.Generic;

internal sealed class ImageExporter2 : IInitializable
{
    private ColorCurveTables packBits;
    private ContextOptions stream;

    
    /// <summary>
    /// Initializes a new instance of the ImageExporter2 class.
    /// </summary>
    public ImageExporter2(ColorCurveTables packBits, ContextOptions stream)
    {
        this.packBits = packBits;
        this.stream = stream;
    }

    /// <summary>
    /// Writes data to stream
    /// </summary>
    public void Initialize()
    {
        stream.ttj((byte)0);
        
        SortedDictionary<ushort, ushort> map = new SortedDictionary<ushort, ushort>();
        ushort i;

        for (i = 1; i < packBits.InputCurve.Length; i++)
        {
            if (packBits.InputCurve[i] != 0)
            {
                // Add throws when two indexes hold the same non-zero value; index 0 is never
                // mapped.
                map.Add(packBits.InputCurve[i], i);
            }
        }

        // Zero when every entry is zero, so only the two leading zero bytes are written.
        ushort count = GetMaxKey(map);
        // The byte casts keep only the low 8 bits of counts and indexes above 255.
        stream.ttj((byte)count);

        for (ushort j = 1; j < count + 1; j++)
        {
            if (map.ContainsKey(j))
            {
                stream.ttj((byte) map[j]);
            }
            else
            {
                stream.ttj((byte)0);
            }
        }
    }

    private ushort GetMaxKey(SortedDictionary<ushort, ushort> sorted)
    {
        ushort max = 0;

        foreach (ushort i in sorted.Keys)
        {
            if (max < i)
                max = i;
        }

        return max;
    }
}
