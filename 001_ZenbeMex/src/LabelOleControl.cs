/*
 * Handles a Forms 2.0 label control whose body is stored as a block of flagged properties.
 * ReadBody reads a 32-bit flag word and ties each property in PropertyStore to one bit of it, then
 * reads the caption and size and, when flagged, the picture and mouse-icon streams. WriteBody
 * works the other way: it sets each bit only when ControlReader reports that property as written,
 * then hands the finished mask to WriteHeader and returns the number of bytes written. New labels
 * start at the default size of 72 by 18.
 */
using System;
using ZenbeMex.Drawing.Ole;
internal sealed partial class LabelOleControl : Forms2OleControl
{
    internal LabelOleControl(string name) : base(name, new DefaultFlagsRegistry())
    {
        this.SetSize(defaultSize);
    }
    /// <summary>
    /// The two 16-bit header values are consumed without checks. The mask decides which reads
    /// apply, and captionLength must be read before the caption string that uses it.
    /// </summary>
    internal override void ReadBody(System.IO.BinaryReader reader)
    {
        reader.ReadInt16();
        reader.ReadUInt16();
        LabelOleControl.LabelFlags flags = (LabelOleControl.LabelFlags)reader.ReadUInt32();
        ControlWriter controlReader = new ControlWriter(reader, PropertyStore);
        controlReader.Mask = (uint)flags;
        controlReader.ReadProperty(1u, 4, 31000);
        controlReader.ReadProperty(2u, 4, 31005);
        controlReader.ReadProperty(4u, 4, 31010);
        uint captionLength = controlReader.ReadValue(8u, 4);
        controlReader.ReadProperty(16u, 4, 31040);
        controlReader.ReadProperty(64u, 1, 31045);
        controlReader.ReadProperty(128u, 4, 31050);
        controlReader.ReadProperty(256u, 2, 31020);
        controlReader.ReadProperty(512u, 2, 31055);
        controlReader.ReadProperty(1024u, 2, 31060);
        controlReader.ReadProperty(2048u, 2, 31065);
        controlReader.ReadProperty(4096u, 2, 31070);
        controlReader.ReadString((uint)flags & 8u, captionLength, 31015);
        controlReader.ReadSize((uint)flags & 32u, 8, 31025);
        controlReader.Align(4);
        // The picture and mouse-icon streams come after the aligned property block. Each is read
        // only when its flag is set in the header.
        if ((flags & LabelOleControl.LabelFlags.Picture) != 0)
        {
            controlReader.ReadStream(31060);
        }
        if ((flags & LabelOleControl.LabelFlags.MouseIcon) != 0)
        {
            controlReader.ReadStream(31070);
        }
        // Runs last on both the read and write paths, after any picture streams.
        OleStreamFinalizer.Complete(reader, PropertyStore);
    }
    /// <summary>
    /// Returns the total size of the body, from the header start to the final stream position,
    /// including the picture streams and the finalizer's output.
    /// </summary>
    internal override uint WriteBody(System.IO.BinaryWriter writer)
    {
        int start = (int)writer.BaseStream.Position;
        // After the fixed value 512, it skips the 2-byte slot and the 4-byte slot that ReadBody
        // reads as the second 16-bit value and the flag word. WriteHeader receives start and the
        // final mask once the body is known.
        writer.Write((short)512);
        writer.Seek(2, System.IO.SeekOrigin.Current);
        writer.Seek(4, System.IO.SeekOrigin.Current);
        ControlReader controlWriter = new ControlReader(writer, PropertyStore);
        uint mask = 0u;
        mask |= (controlWriter.WriteProperty(31000, 4) ? 1u : 0u);
        mask |= (controlWriter.WriteProperty(31005, 4) ? 2u : 0u);
        mask |= (controlWriter.WriteProperty(31010, 4) ? 4u : 0u);
        byte[] caption = controlWriter.EncodeText(this.Caption);
        mask |= (controlWriter.WriteProperty(31040, 4) ? 16u : 0u);
        mask |= (controlWriter.WriteProperty(31045, 1) ? 64u : 0u);
        mask |= (controlWriter.WriteProperty(31050, 4) ? 128u : 0u);
        mask |= (controlWriter.WriteProperty(31020, 2) ? 256u : 0u);
        mask |= (controlWriter.WriteProperty(31055, 2) ? 512u : 0u);
        mask |= (controlWriter.WriteProperty(31060, 2) ? 1024u : 0u);
        mask |= (controlWriter.WriteProperty(31065, 2) ? 2048u : 0u);
        mask |= (controlWriter.WriteProperty(31070, 2) ? 4096u : 0u);
        controlWriter.Align(4);
        mask |= (controlWriter.WriteBytes(caption, 4) ? 8u : 0u);
        mask |= (controlWriter.WriteProperty(31025, 8) ? 32u : 0u);
        controlWriter.Align(4);
        // WriteHeader can only be called here, after both alignments, because the mask is complete
        // only once every property and the caption have reported whether they were written.
        controlWriter.WriteHeader(start, mask);
        // Mask bits 1024 and 4096 are set above only when properties 31060 and 31070 were written,
        // so each stream is written only when its property was.
        if ((mask & 1024u) != 0u)
        {
            controlWriter.WriteStream(this.GetPicture());
        }
        if ((mask & 4096u) != 0u)
        {
            controlWriter.WriteStream(this.GetMouseIcon());
        }
        OleStreamFinalizer.Complete(writer, PropertyStore);
        return (uint)(writer.BaseStream.Position - start);
    }
    public override Forms2OleControlType Type
    {
        get
        {
            return Forms2OleControlType.Label;
        }
    }
    internal override ControlType GetControlKind()
    {
        return ControlType.Label;
    }
    protected override string ClsidVirtual
    {
        get
        {
            return StringTable2.Lookup(-2076813514);
        }
    }
    /// <summary>
    /// Field initializers run before the base constructor, so defaultSize is already set when the
    /// constructor body passes it to SetSize.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IntPairKey2 defaultSize = IntPairKey2.FromDoubles(72d, 18d);
}
