/*
 * Opens a FileStream for one of two operation names, compared case-insensitively: one gives
 * read-write access and creates the file if missing, the other gives read-only access to an
 * existing file.
 */
using System;
using System.IO;

internal sealed class FileStreamFactory : IStreamOpener
{
    public FileStreamFactory()
    {
    }

    public Stream OpenStream(string path, string operation)
    {
        if (operation.Equals(StringTable2.Lookup(-2076502406), StringComparison.OrdinalIgnoreCase))
        {
            return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        }
        else if (operation.Equals(StringTable2.Lookup(-2076887506), StringComparison.OrdinalIgnoreCase))
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read);
        }

        // Any other operation name throws ArgumentException with a formatted message.
        throw new ArgumentException(string.Format(StringTable2.Lookup(-2076502415), operation), StringTable2.Lookup(-2076502379));
    }
}
