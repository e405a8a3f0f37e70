/*
 * Parses one binary geometry record from the render state's header stream into a GeometryRecord3.
 * It reads fixed coordinates, a packed format byte, an optional title, two dimensions, a
 * mode-dependent payload and optional trailing weights. PixelDataLength sizes the raw payload from
 * the two dimensions and a per-format byte width. ReadEntity must run before ProcessEntity, which
 * attaches the record to the open parent on the state's stack. Most read failures surface as a
 * false return instead of an exception.
 */
using System;
using System.IO;

internal sealed class BlockDecoder4 : CodecBase4
{
    /// <summary>
    /// Indexed by the record's low-nibble format (0–15) in PixelDataLength. An index past its
    /// length throws inside ReadEntity's try block, which makes ReadEntity return false.
    /// </summary>
    private readonly int[] bytesPerPixel;

    /// <summary>
    /// These constants fix the record layout: two segment slots, two checksum bytes, two trailing
    /// floats, two indices (width then height) and three coordinates.
    /// </summary>
    internal int ChannelSlotCount()
    {
        return 2;
    }

    internal int ExtraByteCount()
    {
        return 2;
    }

    internal int ExtraWordCount()
    {
        return 2;
    }

    internal int IndexCount()
    {
        return 2;
    }

    internal int ComponentCount()
    {
        return 3;
    }

    internal override StyledElement CreateElement()
    {
        return new GeometryRecord3();
    }

    /// <summary>
    /// A null state throws. A non-GeometryRecord3 element or a missing header returns false. Any
    /// exception while parsing is swallowed and also yields false, so the record may be left partly
    /// filled.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        GeometryRecord3 record = default(GeometryRecord3);
        int num;
        int num2;
        byte b2;
        byte b3;
        int num3;
        if (state == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        record = element as GeometryRecord3;
        if (record == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            record.SetCoordinates(new float[ComponentCount()]);
            for (num = 0; num < ComponentCount(); num++)
            {
                record.GetCoordinates()[num] = state.GetHeader().ReadSingle();
            }

            // One byte is split in place: the low nibble becomes Flags1, which selects the pixel
            // width, and the high nibble stays shifted as Flags2. For example, 0x93 gives Flags1 =
            // 3 and Flags2 = 0x90.
            b2 = state.GetHeader().ReadBytes(1)[0];
            record.SetFlags1((byte)(b2 & 0xF));
            record.SetFlags2((byte)(b2 & 0xF0));
            // When bit 0x80 is set, a length byte follows. A zero length clears the bit but still
            // reads an empty title, so the stream position stays consistent.
            if ((record.GetFlags2() & 0x80) != 0)
            {
                b3 = state.GetHeader().ReadBytes(1)[0];
                if (b3 > 0)
                {
                    record.SetFlags2((byte)(record.GetFlags2() | 0x80));
                }
                else
                {
                    record.SetFlags2((byte)(record.GetFlags2() & 0x7F));
                }

                record.SetTitle(state.GetHeader().ReadString(b3));
            }

            record.SetIndices(new int[IndexCount()]);
            for (num2 = 0; num2 < IndexCount(); num2++)
            {
                record.GetIndices()[num2] = state.GetHeader().ReadInt32();
            }

            record.SetSegments(new GrowableBuffer[ChannelSlotCount()]);
            // Example: width 4, height 3 and a format with 3 bytes per pixel give 36. FillData
            // with a null source only allocates 36 zero bytes.
            int num4 = PixelDataLength(record);
            byte[] array = null;
            int num5 = 0;
            FillData(num4, array, (byte)num5, record);
            // This mode byte selects the payload. 99 means a length-prefixed label. 0 means raw
            // pixel bytes of the computed size. Any other value means an Int32 length followed by
            // that many bytes in segment 0.
            record.SetFlags3(state.GetHeader().ReadBytes(1)[0]);
            if (record.GetFlags3() == 99)
            {
                record.SetCount(state.GetHeader().ReadLength());
            }
            else if (record.GetFlags3() != 0)
            {
                record.GetSegments()[0].Resize((uint)state.GetHeader().ReadInt32());
            }

            if (record.GetFlags3() == 99)
            {
                record.SetLabel(state.GetHeader().ReadString(record.GetCount()));
            }
            else if (record.GetFlags3() == 0)
            {
                int num6 = PixelDataLength(record);
                record.SetBytes(state.GetHeader().ReadBytes(num3 = num6));
            }
            else
            {
                record.GetSegments()[0].SetBuffer(state.GetHeader().ReadBytes((int)record.GetSegments()[0].GetLength()));
                record.GetSegments()[0].SetCapacity(record.GetSegments()[0].GetLength());
                if (record.GetFlags3() == 2 && record.GetFlags1() != 3)
                {
                    record.GetFlags1();
                }
            }

            // The extra byte is read only when mode is 2 and the format is 3 or 4, thanks to
            // short-circuit evaluation. The else-if repeats the test without reading, so it
            // catches a nonzero byte and sets length 2.
            if (record.GetFlags3() == 2 && (record.GetFlags1() == 3 || record.GetFlags1() == 4) && state.GetHeader().ReadBytes(1)[0] == 0)
            {
                record.GetSegments()[1].Resize(1u);
            }
            else if (record.GetFlags3() == 2 && (record.GetFlags1() == 3 || record.GetFlags1() == 4))
            {
                record.GetSegments()[1].Resize(2u);
            }

            // A length of 2 acts as a marker that the real segment-1 length follows as an Int32. A
            // length of 1 skips this and reads one byte directly.
            if (record.GetSegments()[1].GetLength() == 2)
            {
                record.GetSegments()[1].Resize((uint)state.GetHeader().ReadInt32());
            }

            if (record.GetSegments()[1].GetLength() > 0)
            {
                record.GetSegments()[1].SetBuffer(state.GetHeader().ReadBytes((int)record.GetSegments()[1].GetLength()));
                record.GetSegments()[1].SetCapacity(record.GetSegments()[1].GetLength());
            }

            // Flag bit 0x10 adds two floats and two bytes at the end of the record.
            if ((record.GetFlags2() & 0x10) != 0)
            {
                record.SetWeights(state.GetHeader().ReadSingles(ExtraWordCount()));
                record.SetChecksum(state.GetHeader().ReadBytes(ExtraByteCount()));
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Attaches the record to the children of the element on top of the state's stack when one is
    /// open; otherwise it only defers to the base class. A null state or the wrong element type
    /// returns false.
    /// </summary>
    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        GeometryRecord3 record = default(GeometryRecord3);
        if (state == null)
        {
            return false;
        }

        record = element as GeometryRecord3;
        if (record == null)
        {
            return false;
        }

        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetChildren().Add(record);
        }

        return base.ProcessEntity(state, element);
    }

    /// <summary>
    /// Negative dimensions throw InvalidDataException. A product that overflows int throws
    /// OverflowException because of the checked block. Both are caught by ReadEntity.
    /// </summary>
    private int PixelDataLength(GeometryRecord3 record)
    {
        int width = record.GetIndices()[0];
        int height = record.GetIndices()[1];
        if (width < 0 || height < 0)
        {
            throw new InvalidDataException();
        }

        return checked(width * height * bytesPerPixel[record.GetFlags1()]);
    }

    /// <summary>
    /// Always replaces the record's bytes with a zeroed array of the given length. Copying, Flags4
    /// and mirroring into segment 0 (only when flags is 2) happen only for a non-null source.
    /// </summary>
    private void FillData(int length, byte[] source, byte flags, GeometryRecord3 record)
    {
        record.SetBytes(new byte[length]);
        if (source != null)
        {
            Array.Copy(source, record.GetBytes(), length);
            record.SetFlags4(flags);
            if (flags == 2)
            {
                record.GetSegments()[0].Resize((uint)length);
                Array.Copy(source, record.GetSegments()[0].GetBuffer(), length);
                record.GetSegments()[0].SetCapacity((uint)length);
            }
        }
    }
}
