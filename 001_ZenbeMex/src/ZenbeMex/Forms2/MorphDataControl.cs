/*
 * Reads and writes a control's property data in a binary layout where a 32-bit mask says which
 * properties are present. The abstract class links each mask bit to a numeric key in mPropStore,
 * the property store handed to the base class. ReadControl copies the chunks that are present into
 * that store. WriteControl writes the stored values and builds the masks from which writes
 * succeeded. Both methods walk the same fixed order: main chunks, then the size and the value,
 * caption and group-name strings, then pictures and text properties. Any change to the order or to
 * a bit in one method must be made in the other, or written data cannot be read back.
 */
using System.IO;
using ZenbeMex.Drawing.Ole;

namespace ZenbeMex.Forms2
{
	/// <summary>
	/// Add support to control with Word files
    /// </summary>
	public abstract class MorphDataControl : Forms2OleControl
	{
		#region Property identifiers

		/// <summary>
		/// These are store keys, not values from the file. ReadControl and WriteControl use the
		/// same constant for each property, so a key only has to be unique within the store.
		/// </summary>
		private const int ForeColorId = 31000;
		private const int BackColorId = 31005;
		private const int VariousPropertyBitsId = 31010;
		private const int CaptionId = 31015;
		private const int BorderStyleId = 31020;
		private const int SizeId = 31025;
		private const int ValueId = 31030;
		private const int PicturePositionId = 31040;
		private const int MousePointerId = 31045;
		private const int BorderColorId = 31050;
		private const int SpecialEffectId = 31055;
		private const int PictureId = 31060;
		private const int AcceleratorId = 31065;
		private const int MouseIconId = 31070;
		private const int MaxLengthId = 31075;
		private const int ScrollBarsId = 31080;
		private const int DisplayStyleId = 31085;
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
		private const int GroupNameId = 31155;

		#endregion

		#region Constructor

		/// <summary>
        /// Initializes an instance of MorphDataControl class
		/// </summary>
		/// <param name="name">Control name</param>
		protected MorphDataControl(string name) : base(name, new MorphDataPropertyStore())
		{
		}

		#endregion

		#region Reading

		/// <summary>
		/// Reads control definition from specified <see cref="BinaryReader"/>.
		/// </summary>
		internal override void ReadControl(BinaryReader stream)
		{
			// Unused properties
			stream.ReadInt16();
			// The writer puts 512 in the first of these two 16-bit words and leaves the second
			// untouched; the reader discards both.
			stream.ReadInt16();

			// Property block
			uint propertyBlock = stream.ReadUInt32();

			// Extra properties
			uint extraProperties = stream.ReadUInt32();

			// Every chunk below is read into mPropStore through this reader, and PropertySet
			// selects which mask the bit arguments belong to.
			OlePropertyReader propertyStream = new OlePropertyReader(stream, mPropStore);

			// Property block
			propertyStream.PropertySet = propertyBlock;
			propertyStream.ReadChunk(0x1u, 4, VariousPropertyBitsId);
			propertyStream.ReadChunk(0x2u, 4, BackColorId);
			propertyStream.ReadChunk(0x4u, 4, ForeColorId);
			propertyStream.ReadChunk(0x8u, 4, MaxLengthId);
			propertyStream.ReadChunk(0x10u, 1, BorderStyleId);
			propertyStream.ReadChunk(0x20u, 1, ScrollBarsId);
			propertyStream.ReadChunk(0x40u, 1, DisplayStyleId);
			propertyStream.ReadChunk(0x80u, 1, MousePointerId);
			propertyStream.ReadChunk(0x200u, 2, PasswordCharId);
			propertyStream.ReadChunk(0x400u, 4, ListWidthId);
			propertyStream.ReadChunk(0x800u, 2, BoundColumnId);
			propertyStream.ReadChunk(0x1000u, 2, TextColumnId);
			propertyStream.ReadChunk(0x2000u, 2, ColumnCountId);
			propertyStream.ReadChunk(0x4000u, 2, ListRowsId);
			propertyStream.ReadChunk(0x8000u, 2, ColumnInfoCountId);
			propertyStream.ReadChunk(0x10000u, 1, MatchEntryId);
			propertyStream.ReadChunk(0x20000u, 1, ListStyleId);
			propertyStream.ReadChunk(0x40000u, 1, ShowDropButtonWhenId);
			propertyStream.ReadChunk(0x100000u, 1, DropButtonStyleId);
			propertyStream.ReadChunk(0x200000u, 1, MultiSelectId);

			// Value and caption are split in two: only a 4-byte field is read here. The strings
			// come later, where these returned masks are passed back to ReadString.
			uint valueMask = propertyStream.ReadChunk(0x400000u, 4);
			uint captionMask = propertyStream.ReadChunk(0x800000u, 4);

			propertyStream.ReadChunk(0x1000000u, 4, PicturePositionId);
			propertyStream.ReadChunk(0x2000000u, 4, BorderColorId);
			propertyStream.ReadChunk(0x4000000u, 4, SpecialEffectId);
			propertyStream.ReadChunk(0x8000000u, 2, MouseIconId);
			propertyStream.ReadChunk(0x10000000u, 2, PictureId);
			propertyStream.ReadChunk(0x20000000u, 2, AcceleratorId);

			// GroupName is the only property in the second mask, at bit 0x1. Like value and
			// caption, its 4-byte field is read now and its string later.
			propertyStream.PropertySet = extraProperties;
			uint groupNameMask = propertyStream.ReadChunk(0x1u, 4);

			// Extra data
			propertyStream.PropertySet = propertyBlock;
			// Size uses bit 0x100 of the main mask, but its 8 bytes sit after all main chunks,
			// matching where WriteControl writes them.
			propertyStream.ReadExtraChunk(0x100u, 8, SizeId);
			propertyStream.ReadString(0x400000u, valueMask, ValueId);
			propertyStream.ReadString(0x800000u, captionMask, CaptionId);

			// Extra properties
			propertyStream.PropertySet = extraProperties;
			propertyStream.ReadString(0x1u, groupNameMask, GroupNameId);

			// Padding
			propertyStream.Align(4);
			// Pictures come after the aligned data, mouse icon before picture. They are read under
			// the same bits that selected the 2-byte chunks at 0x8000000 and 0x10000000.
			if ((propertyBlock & 0x8000000u) != 0)
			{
				propertyStream.ReadPicture(MouseIconId);
			}
			if ((propertyBlock & 0x10000000u) != 0)
			{
				propertyStream.ReadPicture(PictureId);
			}
			// Text properties follow the control data on the raw stream, mirroring
			// TextPropsSerializer.Write at the end of WriteControl.
			TextPropsSerializer.Read(stream, mPropStore);
		}
		#endregion

		#region Writing
		/// <summary>
		/// Writes in the same order ReadControl reads and returns the bytes written since the start
		/// position. For example, starting at offset 100 and ending at 260 gives 160.
		/// </summary>
		internal override uint WriteControl(BinaryWriter stream)
		{
			int startPos = (int)stream.BaseStream.Position; 
			// The header starts with 512 in the first 16-bit word. The second word and two 4-byte
			// mask fields are skipped with Seek, because the masks are only known after every
			// chunk is written; they go to WriteHeader later together with startPos.
			stream.Write((short)512);
			stream.Seek(2, SeekOrigin.Current); 
			stream.Seek(4, SeekOrigin.Current); 
			stream.Seek(4, SeekOrigin.Current);

			OlePropertyWriter propertyStream = new OlePropertyWriter(stream, mPropStore);

			// Bit 31 is set in every written mask, and ReadControl reads no chunk for it.
			uint propertyMask = 0x80000000;

			// Control properties
			propertyMask |= propertyStream.WriteChunk(VariousPropertyBitsId, 4) ? 0x1u : 0u;
			// Each bit is set only when WriteChunk returns true, so a property that isn't written
			// is also absent from the mask, and the reader skips it.
			propertyMask |= propertyStream.WriteChunk(BackColorId, 4) ? 0x2u : 0u;
			propertyMask |= propertyStream.WriteChunk(ForeColorId, 4) ? 0x4u : 0u;
			propertyMask |= propertyStream.WriteChunk(MaxLengthId, 4) ? 0x8u : 0u;
			propertyMask |= propertyStream.WriteChunk(BorderStyleId, 1) ? 0x10u : 0u;
			propertyMask |= propertyStream.WriteChunk(ScrollBarsId, 1) ? 0x20u : 0u;
			propertyMask |= propertyStream.WriteChunk(DisplayStyleId, 1) ? 0x40u : 0u;
			propertyMask |= propertyStream.WriteChunk(MousePointerId, 1) ? 0x80u : 0u;
			propertyMask |= propertyStream.WriteChunk(PasswordCharId, 2) ? 0x200u : 0u;
			propertyMask |= propertyStream.WriteChunk(ListWidthId, 4) ? 0x400u : 0u;
			propertyMask |= propertyStream.WriteChunk(BoundColumnId, 2) ? 0x800u : 0u;
			propertyMask |= propertyStream.WriteChunk(TextColumnId, 2) ? 0x1000u : 0u;
			propertyMask |= propertyStream.WriteChunk(ColumnCountId, 2) ? 0x2000u : 0u;
			propertyMask |= propertyStream.WriteChunk(ListRowsId, 2) ? 0x4000u : 0u;
			propertyMask |= propertyStream.WriteChunk(ColumnInfoCountId, 2) ? 0x8000u : 0u;
			propertyMask |= propertyStream.WriteChunk(MatchEntryId, 1) ? 0x10000u : 0u;
			propertyMask |= propertyStream.WriteChunk(ListStyleId, 1) ? 0x20000u : 0u;
			propertyMask |= propertyStream.WriteChunk(ShowDropButtonWhenId, 1) ? 0x40000u : 0u;
			propertyMask |= propertyStream.WriteChunk(DropButtonStyleId, 1) ? 0x100000u : 0u;
			propertyMask |= propertyStream.WriteChunk(MultiSelectId, 1) ? 0x200000u : 0u;
			
			// The length fields for Value and Caption are written among the main chunks. The
			// returned bytes are kept for the WriteString calls further down.
			byte[] valueLenBytes = propertyStream.WriteStringLength(Value);
			byte[] captionLenBytes = propertyStream.WriteStringLength(Caption);

			propertyMask |= propertyStream.WriteChunk(PicturePositionId, 4) ? 0x1000000u : 0u;
			propertyMask |= propertyStream.WriteChunk(BorderColorId, 4) ? 0x2000000u : 0u;
			propertyMask |= propertyStream.WriteChunk(SpecialEffectId, 4) ? 0x4000000u : 0u;
			propertyMask |= propertyStream.WriteChunk(MouseIconId, 2) ? 0x8000000u : 0u;
			propertyMask |= propertyStream.WriteChunk(PictureId, 2) ? 0x10000000u : 0u;
			propertyMask |= propertyStream.WriteChunk(AcceleratorId, 2) ? 0x20000000u : 0u;
			byte[] grMaskBytes = propertyStream.WriteStringLength(GroupName);

			propertyStream.Align(4);

			// Extra data
			propertyMask |= propertyStream.WriteChunk(SizeId, 8) ? 0x100u : 0u;
			// The value and caption bits are set by these string writes, not by the length fields
			// written earlier.
			propertyMask |= propertyStream.WriteString(valueLenBytes, 4) ? 0x400000u : 0u;
			propertyMask |= propertyStream.WriteString(captionLenBytes, 4) ? 0x800000u : 0u;

			// Extra properties
			uint extraProperties = propertyStream.WriteString(grMaskBytes, 4) ? 0x1u : 0u;

			propertyStream.Align(4);
			// This runs only after both masks are final, and startPos locates the header gap left
			// at the top.
			propertyStream.WriteHeader(startPos, propertyMask, extraProperties);

			// Picture data follows the header and the aligned block, mouse icon before picture, in
			// the same order the reader expects.
			if ((propertyMask & 0x8000000u) != 0)
			{
				propertyStream.WritePicture(GetMouseIconData());
			}
			if ((propertyMask & 0x10000000u) != 0)
			{
				propertyStream.WritePicture(GetPictureData());
			}

			TextPropsSerializer.Write(stream, mPropStore);

			return (uint)(stream.BaseStream.Position - startPos);
		}
		#endregion

		internal DisplayStyle DisplayStyle
		{
			// Casts the stored simple value to DisplayStyle. The setter stores the enum boxed
			// under the same key that ReadControl fills and WriteControl writes.
			get { return (DisplayStyle)mPropStore.GetSimpleValue(DisplayStyleId); }
			set { mPropStore.SetSimpleValue(DisplayStyleId, (object)value); }
		}
	}
}
