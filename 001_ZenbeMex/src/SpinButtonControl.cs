/*
 * Reads and writes a spin-button control's binary property block. The block starts with two 16-bit
 * header values and a 32-bit flags word, and each flag bit marks one property as present with a
 * fixed byte size. Deserialize copies the flagged values into the property store. Serialize walks
 * the same properties in the same order and builds the flags from what it actually writes. It
 * reserves six bytes after the leading short, then passes the start offset and the collected flags
 * to the writer.
 */
using System;
using System.Diagnostics;
using System.IO;

using ZenbeMex.Drawing.Ole;

internal sealed partial class SpinButtonControl : RangeControl
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPairKey2 classId = IntPairKey2.FromDoubles(13d, 26d);

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinButtonControl"/> class.
    /// </summary>
    internal SpinButtonControl(string streamName) : base(streamName, null)
    {
        this.SetClassId(classId);
    }

    internal override void Deserialize(BinaryReader reader)
    {
        // Both header values are read and discarded. Serialize writes 512 as the first of the two.
        reader.ReadInt16();
        reader.ReadUInt16();
        SpinButtonFlags flags = (SpinButtonFlags) reader.ReadUInt32();
        ControlWriter properties = new ControlWriter(reader, this.PropertyStore);
        properties.Flags = (uint) flags;
        // The arguments are a flag bit, a byte size and a property id. The four-byte properties
        // come first, then the two-byte and one-byte ones. The eight-byte property for bit 8 is
        // copied last, and Serialize keeps that same order.
        properties.CopyFlaggedUInt(1, 4, 31000);
        properties.CopyFlaggedUInt(2, 4, 31005);
        properties.CopyFlaggedUInt(4, 4, 31010);

        properties.CopyFlaggedUInt(32, 4, 31160); // 20h
        properties.CopyFlaggedUInt(64, 4, 31165); // 40h
        properties.CopyFlaggedUInt(128, 4, 31170); // 80h
        properties.CopyFlaggedUInt(256, 4, 31175); // 100h
        properties.CopyFlaggedUInt(512, 4, 31180); // 200h
        properties.CopyFlaggedUInt(1024, 4, 31185); // 400h
        properties.CopyFlaggedUInt(2048, 4, 31190); // 800h
        properties.CopyFlaggedUInt(4096, 4, 31195); // 1000h

        properties.CopyFlaggedUInt(8192, 2, 31070); // 2000h
        properties.CopyFlaggedUInt(16384, 1, 31045); // 4000h

        properties.CopyFlaggedBytes(8, 8, 31025);

        if ((flags & SpinButtonFlags.MouseIcon) != 0)
        {
            properties.ReadBlobProperty(31070);
        }
    }

    internal override uint Serialize(BinaryWriter writer)
    {
        // The start offset is recorded so that the flags can later be matched to it, and so that
        // the returned length can be measured from it.
        int startPos = (int) writer.BaseStream.Position;
        writer.Write((short) 512);
        writer.Seek(2, SeekOrigin.Current);
        writer.Seek(4, SeekOrigin.Current);

        ControlReader properties = new ControlReader(writer, this.PropertyStore);
        uint fb = 0;
        fb |= (properties.Write(31000, 4) ? 1u : 0);
        fb |= (properties.Write(31005, 4) ? 2u : 0);
        fb |= (properties.Write(31010, 4) ? 4u : 0);
        fb |= (properties.Write(31160, 4) ? 32u : 0);
        fb |= (properties.Write(31165, 4) ? 64u : 0);
        fb |= (properties.Write(31170, 4) ? 128u : 0);
        fb |= (properties.Write(31175, 4) ? 256u : 0);
        fb |= (properties.Write(31180, 4) ? 512u : 0);
        fb |= (properties.Write(31185, 4) ? 1024u : 0);
        fb |= (properties.Write(31190, 4) ? 2048u : 0);
        fb |= (properties.Write(31195, 4) ? 4096u : 0);
        fb |= (properties.Write(31070, 2) ? 8192u : 0);
        fb |= (properties.Write(31045, 1) ? 16384u : 0);
        properties.Write(4);
        fb |= (properties.Write(31025, 8) ? 8u : 0);
        properties.Write(4);
        properties.Write(startPos, fb);

        // The blob is appended only when the property with id 31070 was written and set bit 8192.
        if ((fb & 8192) != 0)
        {
            properties.Write(this.GetBlobData());
        }

        // The result is the byte count written by this call, covering the header, the properties
        // and any blob.
        return (uint) (writer.BaseStream.Position - startPos);
    }

    public override Forms2OleControlType Type
    {
        get { return Forms2OleControlType.SpinButton; }
    }

    internal override ControlType GetControlType()
    {
        return ControlType.SpinButton;
    }

    protected override string ClsidVirtual
    {
        get { return StringTable2.Lookup(-2076813387); }
    }
}
