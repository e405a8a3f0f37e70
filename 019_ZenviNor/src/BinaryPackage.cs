/*
 * Parses a blob into a header of four little-endian uints followed by EntryCount StyleRecord
 * entries, each read in sequence from the same reader.
 */
using System.IO;
using System.Text;

internal sealed class BinaryPackage
{
    public uint Signature;
    public uint TableOffset;
    public uint EntryCount;
    public uint Reserved;
    public StyleRecord[] Entries;

    public void Load(byte[] data, ResourceStore store)
    {
        using (var memory = new MemoryStream(data)) {
            using (var reader = new BinaryReader(memory, Encoding.Unicode)) {
                Signature = reader.ReadUInt32();
                // A debugger pauses only when one is attached and the signature differs; otherwise
                // any signature is accepted and parsing continues.
                if (System.Diagnostics.Debugger.IsAttached && Signature != 2852174353U)
                    System.Diagnostics.Debugger.Break();
                TableOffset = reader.ReadUInt32();
                EntryCount = reader.ReadUInt32();
                Reserved = reader.ReadUInt32();
                // Rejects counts larger than the remaining byte count before the array is
                // allocated.
                if (EntryCount > memory.Length - memory.Position)
                    throw new InvalidDataException("Entry count exceeds the available data.");
                Entries = new StyleRecord[(int)EntryCount];
                for (int i = 0; i < EntryCount; i++)
                    Entries[i].ReadRecord(reader, store);
            }
        }
    }
}
