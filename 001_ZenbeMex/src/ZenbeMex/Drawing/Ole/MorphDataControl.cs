/*
 * Reads and writes the binary property block of a morph-data OLE control, keeping each field in
 * PropertyStore under a numeric id. ReadBody takes a header with two 16-bit lengths and two 32-bit
 * presence masks. It then walks the fixed-size fields in mask-bit order, then the extra part
 * (size, value, caption, group name), then the mouse icon and picture payloads. WriteBody keeps
 * that order: it reserves the header, builds the masks from what CheckProperty reports, passes
 * them to WriteOleControlProperties, then appends the same trailing payloads. Both methods must
 * keep the same field order, widths and bit assignments.
 */
using System.IO;

namespace ZenbeMex.Drawing.Ole
{
    /// <summary>
    /// Represents an OLE control of the morph data type.
    /// </summary>
    public abstract partial class MorphDataControl : Forms2OleControl
    {
        /// <summary>
        /// These ids are the PropertyStore keys; ReadBody and WriteBody pair each one with the same
        /// mask bit and byte width, so a change to one pairing must be made in both methods.
        /// </summary>
        private const int VariousPropertyBitsId = 31010;
        private const int BackColorId = 31005;
        private const int ForeColorId = 31000;
        private const int MaxLengthId = 31075;
        private const int BorderStyleId = 31020;
        private const int ScrollBarsId = 31080;
        private const int DisplayStyleId = 31085;
        private const int MousePointerId = 31045;
        private const int SizeId = 31025;
        private const int PasswordCharId = 31090;
        private const int ListWidthId = 31095;
        private const int BoundColumnId = 31100;
        private const int TextColumnId = 31105;
        private const int ColumnCountId = 31110;
        private const int ListRowsId = 31115;
        private const int ColumnInfoCountId = 31120;
        private const int MatchEntryId = 31125;
        private const int ListStyleId = 31130;
        private const int ShowDropButtonWhenId = 31135;
        private const int DropButtonStyleId = 31140;
        private const int MultiSelectId = 31145;
        private const int ValueId = 31030;
        private const int CaptionId = 31015;
        private const int PicturePositionId = 31040;
        private const int BorderColorId = 31050;
        private const int SpecialEffectId = 31055;
        private const int MouseIconId = 31070;
        private const int PictureId = 31060;
        private const int AcceleratorId = 31065;
        private const int GroupNameId = 31155;

        /// <summary>
        /// Creates a new instance of MorphDataControl class.
        /// </summary>
        protected MorphDataControl(string name) : base(name, new OleOptions())
        {
        }

        /// <summary>
        /// Both 16-bit lengths are read and discarded, so the method relies on the mask bits, not
        /// the lengths, to know which fields follow.
        /// </summary>
        internal override void ReadBody(BinaryReader reader)
        {
            // Read the length of the control block.
            reader.ReadInt16();
            // Read the length of the control name field.
            reader.ReadInt16();

            // turnOn is the first presence mask and turnOnData the second; of the second, only bit
            // 1 (group name) is used by this control.
            ControlFlags turnOn = (ControlFlags)reader.ReadUInt32();
            ControlStyleFlags turnOnData = (ControlStyleFlags)reader.ReadUInt32();

            // Start reading the properties from the appropriate places.
            ControlWriter storageReader = new ControlWriter(reader, PropertyStore);

            // First in the OLE control block goes the fixed size part of form data.
            storageReader.FourByteFlag = (uint)turnOn;
            // Each call pairs a mask bit of FourByteFlag with a field width and an id, the same
            // pairing WriteBody uses; bit 256 is absent here because Size belongs to the extra
            // part, and bit 524288 is not used.
            storageReader.ReadProperty(1u, 4, VariousPropertyBitsId);
            storageReader.ReadProperty(2u, 4, BackColorId);
            storageReader.ReadProperty(4u, 4, ForeColorId);
            storageReader.ReadProperty(8u, 4, MaxLengthId);
            storageReader.ReadProperty(16u, 1, BorderStyleId);
            storageReader.ReadProperty(32u, 1, ScrollBarsId);
            storageReader.ReadProperty(64u, 1, DisplayStyleId);
            storageReader.ReadProperty(128u, 1, MousePointerId);
            storageReader.ReadProperty(512u, 2, PasswordCharId);
            storageReader.ReadProperty(1024u, 4, ListWidthId);
            storageReader.ReadProperty(2048u, 2, BoundColumnId);
            storageReader.ReadProperty(4096u, 2, TextColumnId);
            storageReader.ReadProperty(8192u, 2, ColumnCountId);
            storageReader.ReadProperty(16384u, 2, ListRowsId);
            storageReader.ReadProperty(32768u, 2, ColumnInfoCountId);
            storageReader.ReadProperty(65536u, 1, MatchEntryId);
            storageReader.ReadProperty(131072u, 1, ListStyleId);
            storageReader.ReadProperty(262144u, 1, ShowDropButtonWhenId);
            storageReader.ReadProperty(1048576u, 1, DropButtonStyleId);
            storageReader.ReadProperty(2097152u, 1, MultiSelectId);
            // The values returned for value and caption are kept and passed to
            // ReadStringParsedProperty in the extra part, so the fixed-part entry of each string
            // drives how its text is read later.
            uint valueFlag = storageReader.ReadStringProperty(4194304u, 4);
            uint captionFlag = storageReader.ReadStringProperty(8388608u, 4);
            storageReader.ReadProperty(16777216u, 4, PicturePositionId);
            storageReader.ReadProperty(33554432u, 4, BorderColorId);
            storageReader.ReadProperty(67108864u, 4, SpecialEffectId);
            storageReader.ReadProperty(134217728u, 2, MouseIconId);
            storageReader.ReadProperty(268435456u, 2, PictureId);
            storageReader.ReadProperty(536870912u, 2, AcceleratorId);
            // Switching FourByteFlag to the second mask makes bit 1 mean group name here instead
            // of VariousPropertyBits.
            storageReader.FourByteFlag = (uint)turnOnData;
            uint groupNameFlag = storageReader.ReadStringProperty(1u, 4);

            // Then in the OLE control block goes the extra part of form data.
            storageReader.FourByteFlag = (uint)turnOn;
            // Size takes 8 bytes in the extra part under bit 256.
            storageReader.ReadExtraProperty(256u, 8, SizeId);
            storageReader.ReadStringParsedProperty(4194304u, valueFlag, ValueId);
            storageReader.ReadStringParsedProperty(8388608u, captionFlag, CaptionId);
            storageReader.FourByteFlag = (uint)turnOnData;
            storageReader.ReadStringParsedProperty(1u, groupNameFlag, GroupNameId);
            // Four reserved bytes follow the group name string before the trailing payloads.
            storageReader.ReadReserved(4);

            // Mouse icon and picture each have a 2-byte fixed-part field read earlier under the
            // same bit; their full values come only here, after the extra part, and only when that
            // bit is set.
            if ((turnOn & (ControlFlags)134217728u) != 0)
            {
                storageReader.ReadUnknownPropertyValue(MouseIconId);
            }

            if ((turnOn & (ControlFlags)268435456u) != 0)
            {
                storageReader.ReadUnknownPropertyValue(PictureId);
            }

            // Finishing goes through the shared finalizer with the same PropertyStore that the
            // reads above filled.
            OleStreamFinalizer.Complete(reader, PropertyStore);
        }

        /// <summary>
        /// Returns the number of bytes written from startPosition, header included.
        /// </summary>
        internal override uint WriteBody(BinaryWriter writer)
        {
            int startPosition = (int)writer.BaseStream.Position;

            // Writes 0x0200 as a placeholder, then skips 10 bytes for the name length and both
            // masks, leaving a 12-byte header for WriteOleControlProperties, which gets
            // startPosition, to fill.
            writer.Write((short)0x0200);	// length of the control properties block. Filled later.
            writer.Seek(2, SeekOrigin.Current); // length of the control name
            writer.Seek(4, SeekOrigin.Current); // first four byte flag of the properties
            writer.Seek(4, SeekOrigin.Current); // second four byte flag of the properties

            ControlReader oleControlWriter = new ControlReader(writer, PropertyStore);

            // The first 32 bit flag of the MorphDataControl properties.
            uint turnOn = 0x80000000;
            turnOn |= oleControlWriter.CheckProperty(VariousPropertyBitsId, 4) ? 1u : 0u;
            turnOn |= oleControlWriter.CheckProperty(BackColorId, 4) ? 2u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ForeColorId, 4) ? 4u : 0u;
            turnOn |= oleControlWriter.CheckProperty(MaxLengthId, 4) ? 8u : 0u;
            turnOn |= oleControlWriter.CheckProperty(BorderStyleId, 1) ? 16u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ScrollBarsId, 1) ? 32u : 0u;
            turnOn |= oleControlWriter.CheckProperty(DisplayStyleId, 1) ? 64u : 0u;
            turnOn |= oleControlWriter.CheckProperty(MousePointerId, 1) ? 128u : 0u;
            turnOn |= oleControlWriter.CheckProperty(PasswordCharId, 2) ? 512u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ListWidthId, 4) ? 1024u : 0u;
            turnOn |= oleControlWriter.CheckProperty(BoundColumnId, 2) ? 2048u : 0u;
            turnOn |= oleControlWriter.CheckProperty(TextColumnId, 2) ? 4096u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ColumnCountId, 2) ? 8192u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ListRowsId, 2) ? 16384u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ColumnInfoCountId, 2) ? 32768u : 0u;
            turnOn |= oleControlWriter.CheckProperty(MatchEntryId, 1) ? 65536u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ListStyleId, 1) ? 131072u : 0u;
            turnOn |= oleControlWriter.CheckProperty(ShowDropButtonWhenId, 1) ? 262144u : 0u;
            turnOn |= oleControlWriter.CheckProperty(DropButtonStyleId, 1) ? 1048576u : 0u;
            turnOn |= oleControlWriter.CheckProperty(MultiSelectId, 1) ? 2097152u : 0u;
            // Value and caption are checked where their fixed-part entries fall, but their mask
            // bits are set only later by CheckStringBytes, after Size, which matches the read
            // order of the extra part.
            byte[] valueData = oleControlWriter.CheckStringProperty(Value);
            byte[] captionData = oleControlWriter.CheckStringProperty(Caption);
            turnOn |= oleControlWriter.CheckProperty(PicturePositionId, 4) ? 16777216u : 0u;
            turnOn |= oleControlWriter.CheckProperty(BorderColorId, 4) ? 33554432u : 0u;
            turnOn |= oleControlWriter.CheckProperty(SpecialEffectId, 4) ? 67108864u : 0u;
            turnOn |= oleControlWriter.CheckProperty(MouseIconId, 2) ? 134217728u : 0u;
            turnOn |= oleControlWriter.CheckProperty(PictureId, 2) ? 268435456u : 0u;
            turnOn |= oleControlWriter.CheckProperty(AcceleratorId, 2) ? 536870912u : 0u;
            byte[] groupNameData = oleControlWriter.CheckStringProperty(GroupName);
            oleControlWriter.CheckReserved(4);
            // Size is checked after every fixed field so that it lands in the extra part, as
            // ReadBody expects.
            turnOn |= oleControlWriter.CheckProperty(SizeId, 8) ? 256u : 0u;
            turnOn |= oleControlWriter.CheckStringBytes(valueData, 4) ? 4194304u : 0u;
            turnOn |= oleControlWriter.CheckStringBytes(captionData, 4) ? 8388608u : 0u;

            // The second 32 bit flag of the MorphDataControl properties.
            uint turnOnData = oleControlWriter.CheckStringBytes(groupNameData, 4) ? 1u : 0u;
            oleControlWriter.CheckReserved(4);

            // Both finished masks go to the writer together with startPosition so the header left
            // open at the start can be completed.
            oleControlWriter.WriteOleControlProperties(startPosition, turnOn, turnOnData);

            // Same bits as in ReadBody: a set mouse icon or picture bit means its full payload is
            // appended after the properties block.
            if ((turnOn & 134217728u) != 0u)
            {
                oleControlWriter.WriteProperty(MouseIconData());
            }

            if ((turnOn & 268435456u) != 0u)
            {
                oleControlWriter.WriteProperty(PictureData());
            }

            OleStreamFinalizer.Complete(writer, PropertyStore);

            // For example, a start at byte 100 and an end at byte 160 gives 60.
            return (uint)(writer.BaseStream.Position - startPosition);
        }

        /// <summary>
        /// Gets the kind of control that is displayed.
        /// </summary>
        internal ControlKind2 ControlData()
        {
            // The getter and setter share DisplayStyleId, so this is the value written as the
            // 1-byte field under bit 64.
            return (ControlKind2)PropertyStore.GetPropertyValue(DisplayStyleId);
        }

        /// <summary>
        /// Sets the kind of control that is displayed.
        /// </summary>
        internal void ControlData(ControlKind2 value)
        {
            // The value is stored boxed under DisplayStyleId; the next WriteBody decides through
            // CheckProperty whether it goes out under bit 64.
            PropertyStore.SetPropertyValue(DisplayStyleId, (object)value);
        }
    }
}
