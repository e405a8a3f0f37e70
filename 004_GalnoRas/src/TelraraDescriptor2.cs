/*
 * Reads one descriptor record: four 16-bit fields (flags, stream number, name length, type) and a
 * 32-bit value length, followed by the name and the value.
 */
using GalnoRas.Metadata.Formats.Video;

internal sealed class TelraraDescriptor2 : ContainerItem2
{
    private ushort flagBits;

    public ushort GetFlagBits()
    {
        return flagBits;
    }

    internal void SetFlagBits(ushort value)
    {
        flagBits = value;
    }

    public static TelraraDescriptor2 ReadDescriptor(BinaryStreamReader reader)
    {
        ushort flags = reader.ReadUInt16();
        ushort streamNumber = reader.ReadUInt16();
        ushort nameLength = reader.ReadUInt16();
        TelraraDescriptorType descriptorType = (TelraraDescriptorType)reader.ReadUInt16();
        uint valueLength = reader.ReadUInt32();
        // nameLength, read above, gives the byte count of the name.
        string name = reader.ReadBytes(nameLength);
        // Value decoding is delegated by type, with valueLength bounding how much is read.
        object value = TelraraDescriptor.ReadValue(reader, descriptorType, valueLength);

        // Each field is set through its setter in read order after all bytes have been consumed.
        TelraraDescriptor2 descriptor = new TelraraDescriptor2();
        descriptor.SetFlagBits(flags);
        descriptor.SetStreamNumber(streamNumber);
        descriptor.SetName(name);
        descriptor.SetDescriptorType(descriptorType);
        descriptor.SetValue(value);
        return descriptor;
    }
}
