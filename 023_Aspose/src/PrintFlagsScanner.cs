using System;
using System.Collections.Generic;

/// <summary>
/// Scanner that reads TIFF entries following a signature.
/// </summary>
internal sealed class PrintFlagsScanner : PrefixMatcherBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PrintFlagsScanner"/> class.
    /// </summary>
    public PrintFlagsScanner()
    {
    }

    /// <inheritdoc />
    public bool Scan(ByteSource2 container, long startOffset, List<Chunk> resources)
    {
        try
        {
            // At most 9 characters are read, fewer near the end of the container, so a short
            // container does not read past its length.
            string sig = container.ReadString(startOffset, Math.Min(9, container.Length - startOffset));
            if (sig == "Objc")
            {
                // The entries start 14 bytes after the signature's offset.
                resources.AddRange(TiffReader.ReadEntries(container, startOffset + 14));
                return true;
            }
        }
        catch
        {
        }

        // Any failure while reading is swallowed and reported as no match.
        return false;
    }
}
