/*
 * Defines a fixed set of format kinds, each with a code, a depth, a step and a resource key, and
 * maps a code read from a stream to its kind. Read takes a big-endian 32-bit integer and looks it
 * up in a dictionary built from the static instances. An unknown code stops reading with
 * InvalidDataException.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class FormatKind
{
    /// <summary>
    /// The code is the key used by Read.
    /// </summary>
    private readonly int code;
    /// <summary>
    /// The depth is either 32 or 24 among the defined kinds.
    /// </summary>
    private readonly int depth;
    /// <summary>
    /// The step takes values from 5 to 25 in steps of 5 among the defined kinds.
    /// </summary>
    private readonly int step;
    /// <summary>
    /// The source is CipherSuites.Standard for codes 5–14 and CipherSuites.Extended for codes
    /// 15–24.
    /// </summary>
    private readonly ResourceKey2 source;

    internal FormatKind(int code, int depth, int step, ResourceKey2 source)
    {
        this.code = code;
        this.depth = depth;
        this.step = step;
        this.source = source;
    }

    /// <summary>
    /// Codes 5–24 form four groups of five: Standard with depth 32, Standard with depth 24,
    /// Extended with depth 32 and Extended with depth 24. Within each group the step rises 5, 10,
    /// 15, 20, 25.
    /// </summary>
    public static FormatKind Kind05 = new FormatKind(5, 32, 5, CipherSuites.Standard);
    public static FormatKind Kind06 = new FormatKind(6, 32, 10, CipherSuites.Standard);
    public static FormatKind Kind07 = new FormatKind(7, 32, 15, CipherSuites.Standard);
    public static FormatKind Kind08 = new FormatKind(8, 32, 20, CipherSuites.Standard);
    public static FormatKind Kind09 = new FormatKind(9, 32, 25, CipherSuites.Standard);
    public static FormatKind Kind10 = new FormatKind(10, 24, 5, CipherSuites.Standard);
    public static FormatKind Kind11 = new FormatKind(11, 24, 10, CipherSuites.Standard);
    public static FormatKind Kind12 = new FormatKind(12, 24, 15, CipherSuites.Standard);
    public static FormatKind Kind13 = new FormatKind(13, 24, 20, CipherSuites.Standard);
    public static FormatKind Kind14 = new FormatKind(14, 24, 25, CipherSuites.Standard);
    public static FormatKind Kind15 = new FormatKind(15, 32, 5, CipherSuites.Extended);
    public static FormatKind Kind16 = new FormatKind(16, 32, 10, CipherSuites.Extended);
    public static FormatKind Kind17 = new FormatKind(17, 32, 15, CipherSuites.Extended);
    public static FormatKind Kind18 = new FormatKind(18, 32, 20, CipherSuites.Extended);
    public static FormatKind Kind19 = new FormatKind(19, 32, 25, CipherSuites.Extended);
    public static FormatKind Kind20 = new FormatKind(20, 24, 5, CipherSuites.Extended);
    public static FormatKind Kind21 = new FormatKind(21, 24, 10, CipherSuites.Extended);
    public static FormatKind Kind22 = new FormatKind(22, 24, 15, CipherSuites.Extended);
    public static FormatKind Kind23 = new FormatKind(23, 24, 20, CipherSuites.Extended);
    public static FormatKind Kind24 = new FormatKind(24, 24, 25, CipherSuites.Extended);

    /// <summary>
    /// Static initializers run in textual order, so this map must stay below the instances. Placed
    /// above them, it would read null fields and throw. A repeated code would make the collection
    /// initializer throw on Add.
    /// </summary>
    private static Dictionary<int, FormatKind> byCode = new Dictionary<int, FormatKind>
    {
        { Kind05.GetCode(), Kind05 },
        { Kind06.GetCode(), Kind06 },
        { Kind07.GetCode(), Kind07 },
        { Kind08.GetCode(), Kind08 },
        { Kind09.GetCode(), Kind09 },
        { Kind10.GetCode(), Kind10 },
        { Kind11.GetCode(), Kind11 },
        { Kind12.GetCode(), Kind12 },
        { Kind13.GetCode(), Kind13 },
        { Kind14.GetCode(), Kind14 },
        { Kind15.GetCode(), Kind15 },
        { Kind16.GetCode(), Kind16 },
        { Kind17.GetCode(), Kind17 },
        { Kind18.GetCode(), Kind18 },
        { Kind19.GetCode(), Kind19 },
        { Kind20.GetCode(), Kind20 },
        { Kind21.GetCode(), Kind21 },
        { Kind22.GetCode(), Kind22 },
        { Kind23.GetCode(), Kind23 },
        { Kind24.GetCode(), Kind24 }
    };

    /// <summary>
    /// Reads a big-endian format code and returns the matching kind.
    /// </summary>
    internal static FormatKind Read(BinaryReader reader)
    {
        // For example, the bytes 00 00 00 0C read as 12 and return Kind12 (depth 24, step 15,
        // Standard).
        int value = EndianReader.ReadInt32Be(reader);
        FormatKind kind;
        if (!byCode.TryGetValue(value, out kind))
            throw new InvalidDataException(string.Format(StringTable2.Lookup(-2077811755), value));

        return kind;
    }

    public ResourceKey2 GetSource()
    {
        return source;
    }

    public int GetStep()
    {
        return step;
    }

    public int GetCode()
    {
        return code;
    }

    public int GetDepth()
    {
        return depth;
    }
}
