/*
 * Decodes big-endian binary records into entity and layer-cell objects. WriteIntOperand reads a
 * fixed run of fields and hands each to a setter or an OperandWriter helper in stream order, so
 * moving one read shifts every later field. WriteStringOperand picks one of two layouts by field
 * name. WriteUnaryOperand and WriteBinaryOperand fill a LayerCell header, then pass the cell to a
 * raw, run-length or packed payload reader. The raw and run-length readers can run several times
 * on one cell, using its length as the fill position between calls.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads binary operands into entity records and layer cells.
/// </summary>
/// <seealso cref="OperandWriter" />
internal sealed class BinaryRecordCodec : OperandWriter
{
    #region Overrides of OperandWriter

    internal override void WriteIntOperand(BinaryStreamReader reader, EntityRecord4 obj, int length)
    {
        // The first byte is mapped through CmoFromKey and passed to EmitOperands before any
        // geometry is read.
        OperandWriter.EmitOperands(EnumLookupTables.CmoFromKey(reader.ReadByte()), obj);
        #region some garbage
        var garbage = new byte[2];
        garbage[0] = reader.ReadByte();
        garbage[1] = reader.ReadByte();
        #endregion

        // Each unsigned 16-bit value is cast to short, so 0xFFFF is stored as -1.
        obj.SetLeft((short)reader.ReadBigEndianUInt16());
        obj.SetTop((short)reader.ReadBigEndianUInt16());
        obj.SetRight((short)reader.ReadBigEndianUInt16());

        var num4 = reader.ReadByte();
        obj.SetPalette(EnumLookupTables.HoyFromValue(num4));
        // The stored boolean is inverted, so a nonzero byte means not visible.
        obj.SetIsVisible(!reader.ReadBoolean());
        var num5 = reader.ReadBigEndianUInt16();
        obj.SetTheme(EnumLookupTables.GicFromKey(num5));
        obj.SetBottom((short)reader.ReadBigEndianUInt16());
        obj.__n7ad3cee5585f69aca8decce8((short)reader.ReadBigEndianUInt16());
        obj.Padding = (short)reader.ReadBigEndianUInt16();
        // This is read as a signed byte, so 0xFF reaches OwcFromKey as -1.
        int num3 = reader.ReadSByte();
        obj.SetBorder(EnumLookupTables.OwcFromKey(num3));
        garbage[1] = reader.ReadByte();
        // Wrapping the two bytes in a reader reuses its big-endian char decoding. For example,
        // bytes 0x01 and 0x02 give the char 0x0102.
        var fileContent = new BinaryStreamReader(new MemoryStream(garbage));
        var num8 = fileContent.ReadBigEndianChar();
        OperandWriter.DecodeRegisterFields(num8, obj);

        int val07 = reader.ReadSByte();
        obj.SetCursor(EnumLookupTables.JotFromValue(val07));

        #region other garbage
        var bytes = new byte[2];
        bytes[0] = reader.ReadByte();
        bytes[1] = reader.ReadByte();
        OperandWriter.DecodeTwoByteOperand(bytes, obj);
        #endregion

        int val9 = reader.ReadByte();
        obj.SetIcon(EnumLookupTables.UvxFromValue(val9));

        int val10 = reader.ReadByte();
        obj.SetBadge(EnumLookupTables.VwxFromValue(val10));
        var val11 = reader.ReadSByte();
        obj.SetShadow(EnumLookupTables.HjvFromKey(val11));
        obj.SetSpacing(reader.ReadSByte());
        obj.SetGap(reader.ReadByte());
        obj.SetDepth((short)reader.ReadBigEndianUInt16());
        obj.SetRank((short)reader.ReadBigEndianUInt16());
        // These two 16-bit values are read only to advance the stream to the slot byte.
        reader.ReadBigEndianUInt16();
        reader.ReadBigEndianUInt16();
        obj.SetSlot(reader.ReadByte());
        obj.SetStep(reader.ReadByte());
        obj.SetPhase((short)reader.ReadBigEndianUInt16());
        OperandWriter.DecodeFlagAndChar((int)reader.ReadBigEndianUInt32(), obj);

        // This fixed 16-byte text field is decoded with Encoding.Default, passed through
        // StripNulls, then trimmed.
        var num10 = Encoding.Default.GetString(reader.ReadBytes(0x10));
        num10 = OperandWriter.StripNulls(num10);
        obj.SetTitle(num10.Trim());
        // Only records owned by GammaKind.Scaled carry the extra width and height. The cast throws
        // InvalidCastException if such an obj is not an EncodedRecordAttribute.
        if (obj.GetOwner().Equals(GammaKind.Scaled))
        {
            var obj2 = (EncodedRecordAttribute)obj;
            obj2.SetWidth((short)reader.ReadBigEndianUInt16());
            obj2.SetHeight((short)reader.ReadBigEndianUInt16());
        }
        try
        {
            // The tail is read only when at least two bytes remain, and the last byte is left
            // unread. For example, Length 100 and Position 90 request 9 chars. An IOException here
            // is swallowed, so the fields already set are kept.
            if (reader.GetBaseStream().Position < (reader.GetBaseStream().Length - 1L))
            {
                var garbage04 = new string(reader.ReadChars((int)((reader.GetBaseStream().Length - 1L) - reader.GetBaseStream().Position)));
                obj.__na151adec3422554055ac40bf(garbage04);
            }
        }
        catch (IOException)
        {
        }
    }

    internal override void WriteStringOperand(BinaryStreamReader dwgStreamReader, EntityRecord4 dwgObject, string fieldname)
    {
        // The cast happens before the field name is checked, so every call needs an
        // EncodedRecordAttribute.
        var obj = (EncodedRecordAttribute)dwgObject;
        if (ErrorTexts.GetMessage(ErrorKind.PlotScalingType).Equals(fieldname))
        {
            // Four bytes are skipped before the two dimensions.
            dwgStreamReader.ReadBigEndianUInt32();
            obj.SetWidth((short)dwgStreamReader.ReadBigEndianUInt16());
            obj.SetHeight((short)dwgStreamReader.ReadBigEndianUInt16());
            // Only equal width and height are accepted; any other pair throws.
            if (obj.GetWidth() != obj.GetHeight())
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-922792178));
            }
        }
        else
        {
            // Any field name other than the two known messages throws, and the name is appended to
            // the message.
            if (!ErrorTexts.GetMessage(ErrorKind.Unknown).Equals(fieldname))
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-922795821) + fieldname);
            }
            // The declared length is clamped to the bytes left and to int.MaxValue. For example,
            // declared 5000 with 1200 remaining reads 1200 bytes. The Max call keeps remaining
            // from going negative.
            long declaredLength = dwgStreamReader.ReadBigEndianUInt32();
            var baseStream = dwgStreamReader.GetBaseStream();
            var remaining = Math.Max(baseStream.Length - baseStream.Position, 0L);
            var num = (int)Math.Min(declaredLength, Math.Min(remaining, (long)int.MaxValue));
            var bytes = dwgStreamReader.ReadBytes(num);
            obj.SetData(bytes);
        }
    }
    internal override void WriteUnaryOperand(BinaryStreamReader reader, EntityBase obj)
    {
        var paletteColor = (LayerCell)obj;
        #region Color index
        // Cell data already on the cell is used when the header is skipped.
        var index = paletteColor.GetCellData();
        #endregion
        #region File structure
        // The header is read only while the cell's length is 0, which is the first chunk. Later
        // calls keep the stored header and continue filling the payload.
        if (paletteColor.GetLength() == 0)
        {
            reader.ReadByte();
            index = EnumLookupTables.FfdFromKey(reader.ReadByte());
            paletteColor.SetCellData(index);
            var num04 = reader.ReadByte();
            paletteColor.SetHandler(EnumLookupTables.HoyFromValue(num04));
            reader.ReadByte();
            paletteColor.SetLayerIndex(reader.ReadBigEndianInt16());
            paletteColor.__n2acfad417c8c4764592105a1(reader.ReadBigEndianInt16());
            paletteColor.SetScaleFactor((short)reader.ReadBigEndianUInt16());
            paletteColor.__n7ad3cee5585f69aca8decce8((short)reader.ReadBigEndianUInt16());
            paletteColor.SetFlags(reader.ReadBigEndianInt16());
        }
        #endregion
        try
        {
            // Only ACByte256 selects run-length decoding. Every other cell data kind is copied
            // raw.
            if (index.Equals(CellData.ACByte256))
            {
                ReadRunLengthData(reader, paletteColor);
            }
            else
            {
                ReadRawData(reader, paletteColor);
            }
        }
        catch (IOException e)
        {
            // An IOException from either reader is rethrown wrapped in a SystemException.
            throw new SystemException(ResourceStrings2.GetString(-922795929), e);
        }
    }
    internal override void WriteBinaryOperand(BinaryStreamReader reader, EntityBase obj, EntityBase ignorableObj)
    {
        var paletteColor = (LayerCell)obj;
        int num = reader.ReadByte();
        // The leading byte must equal the alternate index of ACByte16, or the read stops before
        // any field is set.
        if (num != LookupTables7.LookupAltIndex(CellData.ACByte16))
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-922795906) + num.ToString());
        }
        paletteColor.SetCellData(CellData.ACByte16);
        paletteColor.SetLayerIndex(reader.ReadBigEndianInt16());
        paletteColor.__n2acfad417c8c4764592105a1(reader.ReadBigEndianInt16());
        paletteColor.SetScaleFactor((short)reader.ReadBigEndianUInt16());
        paletteColor.__n7ad3cee5585f69aca8decce8((short)reader.ReadBigEndianUInt16());
        // The whole payload is read at once, and the cell's length is not updated.
        ReadPackedData(reader, paletteColor);
    }
    internal void ReadRawData(BinaryStreamReader reader, LayerCell dwgObject)
    {
        var num = dwgObject.GetScaleFactor();
        // The width in bits is rounded up to a multiple of 8. For example, 13 becomes 16, which is
        // 2 bytes per row.
        if ((num % 8) != 0)
        {
            num = (8 * (num / 8)) + 8;
        }
        // The buffer is allocated only on the first call. Its size is bytes per row times the
        // offset factor.
        if (dwgObject.GetLength() == 0)
        {
            dwgObject.SetPayload(new byte[(num / 8) * dwgObject.GetOffsetFactor()]);
        }
        // Reading starts at the current length and asks for every byte left in the stream. The
        // returned count advances the length, so the next call continues where this one stopped.
        var garbage = reader.ReadInto(dwgObject.GetPayload(), dwgObject.GetLength(), (int)(reader.GetBaseStream().Length - reader.GetBaseStream().Position));
        dwgObject.SetLength(dwgObject.GetLength() + garbage);
        // The rounded width is stored, so a later call rounds 16 to 16 again.
        dwgObject.SetScaleFactor((short)num);
    }
    protected internal static void ReadPackedData(BinaryStreamReader reader, LayerCell dwgObject)
    {
        var num = dwgObject.GetScaleFactor();
        if ((num % 8) != 0)
        {
            num = (8 * (num / 8)) + 8;
        }
        var palette = reader.ReadBytes((num / 8) * dwgObject.GetOffsetFactor());
        dwgObject.SetPayload(palette);
        dwgObject.SetScaleFactor((short)num);
    }
    public void ReadRunLengthData(BinaryStreamReader reader, LayerCell dwgObject)
    {
        int num;
        int num2 = 0;
        num = dwgObject.GetScaleFactor();
        if ((num % 8) != 0)
        {
            num = (8 * (num / 8)) + 8;
        }
        int num4;
        // A continued read reuses the existing payload instead of starting a new buffer.
        var buffer = dwgObject.GetLength() == 0 ? new byte[(num / 8) * dwgObject.GetOffsetFactor()] : dwgObject.GetPayload();
        // Rows are decoded until the buffer is full or fewer than two bytes remain.
        while (((dwgObject.GetLength() + num2) < buffer.Length) && ((reader.GetBaseStream().Position + 1L) < reader.GetBaseStream().Length))
        {
            int num5;
            // The first byte of a row is its repeat count minus one.
            var num6 = reader.ReadByte() & 255;
            var num3 = 0;
            var ch = '0';
            var chArray = new char[num];
            // The following bytes are run lengths that alternate '0' and '1', starting with '0'.
            // They stop once the stored width is covered, and unfilled bits stay '0'. For example,
            // width 10 rounds to 16, and runs 3, 5, 2 give 0001111100000000.
            for (ArrayHelpers3.Fill(chArray, 0, chArray.Length, '0'); (num3 < dwgObject.GetScaleFactor()) && (reader.GetBaseStream().Position < reader.GetBaseStream().Length); num3 += num4)
            {
                num4 = reader.ReadByte() & 255;
                // A run that would pass the row end is clipped to fit.
                if ((num3 + num4) > chArray.Length)
                {
                    num4 = chArray.Length - num3;
                }
                ArrayHelpers3.Fill(chArray, num3, num4, ch);
                if (ch == '0')
                {
                    ch = '1';
                }
                else
                {
                    ch = '0';
                }
            }
            var num7 = num / 8;
            var buffer5 = new byte[num / 8];
            for (num5 = 0; num5 < num7; num5++)
            {
                // Each group of 8 chars is parsed as a base-2 byte. The example above yields 0x1F
                // and 0x00.
                var num8 = Convert.ToInt32(new string(chArray, num5 * 8, 8), 2);
                buffer5[num5] = (byte)num8;
            }
            var count = buffer5.Length;
            var index = 0;
            // The row is copied repeat+1 times. The last copy is cut short if the buffer would
            // overflow.
            while (index < (num6 + 1))
            {
                if (((dwgObject.GetLength() + num2) + buffer5.Length) > buffer.Length)
                {
                    count = buffer.Length - (dwgObject.GetLength() + num2);
                }
                Array.Copy(buffer5, 0, buffer, dwgObject.GetLength() + num2, count);
                num2 += count;
                index++;
            }
        }
        dwgObject.SetPayload(buffer);
        // The length grows by every byte written in this call, which sets the start for the next
        // call.
        dwgObject.SetLength(dwgObject.GetLength() + num2);
        dwgObject.SetScaleFactor((short)num);
    }

    #endregion
}
