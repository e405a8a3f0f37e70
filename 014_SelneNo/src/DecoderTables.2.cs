/// <summary>
/// Holds plain decoder structs with public fields and no logic; a DecodedImage groups raw data,
/// code tables and per-component data.
/// </summary>
internal sealed class DecoderTables
{
    public DecoderTables()
    {
    }

    /// <summary>
    /// As structs, copies share the arrays but get their own count and flags; every array stays
    /// null until assigned.
    /// </summary>
    public struct ComponentData
    {
        public uint[] samples;
        public byte[] codes;
        public byte[] lengths;
        public CodeEntry[] entries;
        public ushort count;
        public byte flags;
    }

    public struct DecodedImage
    {
        public byte[] data;
        public uint length;
        public CodeTable[] tables;
        public ComponentData[] components;
        public bool isValid;
    }

    public struct CodeTable
    {
        public CodeNode[] nodes;
        public ushort size;
    }

    public struct CodeNode
    {
        public ushort left;
        public ushort right;
        public ushort value;
    }

    public struct CodeEntry
    {
        public ushort code;
        public byte length;
        public byte symbol;
    }
}
