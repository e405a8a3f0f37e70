/*
 * Wraps a stream in a BinaryWriter kept in a read-only field.
 */
using System.IO;

internal sealed class BinaryExportWriter
{
    private readonly BinaryWriter writer;

    public BinaryExportWriter(Stream stream)
    {
        this.writer = new BinaryWriter(stream);
    }
}
