using System.IO;


using System.Runtime.Serialization.Formatters;
using System.Runtime.CompilerServices;

internal sealed class PairWriter : WriterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PairWriter"/> class.
    /// </summary>
    public PairWriter()
    {
    }

    /// <summary>
    /// Serializes the provided entity into the binary writer stream.
    /// </summary>
    /// <param name="writer">The binary writer.</param>
    /// <param name="record">The entity.</param>
    internal override void WriteEntry(BinaryWriter writer, Record record)
    {
        EntryData entry = (EntryData)record;

        writer.Write(entry.GetFirst());
        writer.Write(entry.GetSecond());
    }
}
