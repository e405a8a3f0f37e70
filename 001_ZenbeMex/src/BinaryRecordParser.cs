/*
 * Parses one binary record in a single pass inside the constructor, storing what it reads into a
 * PropertyDefaults instance through a ControlWriter. A 32-bit flag word becomes the writer's mask,
 * and each later call names the bit it is tied to. Fixed-width values and string lengths are read
 * first, then the strings those lengths describe and an 8-byte size. The reader is finally aligned
 * to 4 bytes.
 */
using System.IO;
internal sealed partial class BinaryRecordParser
{
    private readonly PropertyDefaults defaults = new PropertyDefaults();
    internal BinaryRecordParser(BinaryReader reader)
    {
        // The two leading 16-bit values are read only to move the reader past them and are not
        // checked.
        reader.ReadUInt16();
        reader.ReadUInt16();
        BinaryRecordParser.RecordFlags flags = (BinaryRecordParser.RecordFlags)reader.ReadUInt32();
        ControlWriter controlReader = new ControlWriter(reader, defaults) { Mask = (uint)flags };
        uint firstLength = controlReader.ReadValue(1u, 4);
        uint secondLength = controlReader.ReadValue(2u, 4);
        controlReader.ReadProperty(4u, 4, 31265);
        controlReader.ReadProperty(8u, 4, 31270);
        controlReader.ReadProperty(16u, 4, 31275);
        controlReader.ReadProperty(32u, 4, 31280);
        controlReader.ReadProperty(64u, 2, 31285);
        controlReader.ReadProperty(128u, 2, 31290);
        controlReader.ReadProperty(512u, 2, 31295);
        uint thirdLength = controlReader.ReadValue(2048u, 4);
        uint fourthLength = controlReader.ReadValue(4096u, 4);
        uint fifthLength = controlReader.ReadValue(8192u, 4);
        uint sixthLength = controlReader.ReadValue(16384u, 4);
        // Strings follow the fixed-width block and reuse the lengths read above under the same
        // bits; for example, bit 1 pairs firstLength with property 31300.
        controlReader.ReadString(1u, firstLength, 31300);
        controlReader.ReadString(2u, secondLength, 31305);
        controlReader.ReadSize(256u, 8, 31026);
        controlReader.ReadString(2048u, thirdLength, 31310);
        controlReader.ReadString(4096u, fourthLength, 31315);
        controlReader.ReadString(8192u, fifthLength, 31320);
        controlReader.ReadString(16384u, sixthLength, 31325);
        controlReader.Align(4);
    }
}
