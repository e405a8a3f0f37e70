/*
 * Parses big-endian binary records into entity state objects. WriteIntOperand decodes a fixed
 * header field by field into an EntityRecord4, then reads tagged chunks into the same object
 * viewed as ImageCodecState. WriteStringOperand stores a length-prefixed block in a buffer slot
 * chosen by name. WriteBinaryOperand reads a record header with handle fields. WriteUnaryOperand
 * fills a payload buffer across several calls, carrying the last code between calls in lastCode.
 * An IOException during chunk or payload reading is rethrown as SystemException.
 */
using System;
using System.IO;
using System.Text;
using System.Data;

internal sealed class ProtocolReader : OperandWriter
{
    /// <summary>
    /// -1 means no code yet. WriteUnaryOperand sets this after each read and uses it to pick the
    /// payload-table slot when the state is complete.
    /// </summary>
    private int lastCode = -1;

    public ProtocolReader()
    {
    }

    /// <summary>
    /// Fields are read strictly in sequence, so adding or dropping a read shifts every later field.
    /// c is the absolute stream position where the palette bytes end.
    /// </summary>
    internal override void WriteIntOperand(BinaryStreamReader a, EntityRecord4 b, int c)
    {
        OperandWriter.EmitOperands(EnumLookupTables.CmoFromKey(a.ReadByte()), b);

        // This byte becomes the first of a two-byte pair; the second is read much later and
        // written into s[1]. The byte right after it is skipped.
        byte[] s = new byte[2]{a.ReadByte(), 0};
        a.ReadByte();

        // Unsigned 16-bit reads are cast to short, so 0xFFFF is stored as -1.
        b.SetLeft((short)a.ReadBigEndianUInt16());
        b.SetTop((short)a.ReadBigEndianUInt16());
        b.SetRight((short)a.ReadBigEndianUInt16());

        byte l = a.ReadByte();
        b.SetPalette(EnumLookupTables.HoyFromValue(l));

        // The flag is stored inverted: a true byte makes the record not visible.
        bool m = a.ReadBoolean();
        b.SetIsVisible(!m);

        ushort n = a.ReadBigEndianUInt16();
        b.SetTheme(EnumLookupTables.GicFromKey(n));

        short o = (short)a.ReadBigEndianUInt16();
        b.SetBottom(o);

        short p = (short)a.ReadBigEndianUInt16();
        b.SetMargin(p);

        short q = (short)a.ReadBigEndianUInt16();
        b.Padding = q;

        sbyte r = a.ReadSByte();
        b.SetBorder(EnumLookupTables.OwcFromKey(r));

        s[1] = a.ReadByte();
        // The early byte comes first and the late byte second in the pair decoded here as one
        // char.
        char t = new BinaryStreamReader(new System.IO.MemoryStream(s)).ReadBigEndianChar();
        OperandWriter.DecodeRegisterFields(t, b);

        int u = a.ReadSByte();
        b.SetCursor(EnumLookupTables.JotFromValue(u));

        OperandWriter.DecodeTwoByteOperand(new byte[] { a.ReadByte(), a.ReadByte() }, b);

        int v = a.ReadByte();
        b.SetIcon(EnumLookupTables.UvxFromValue(v));

        int w = a.ReadByte();
        b.SetBadge(EnumLookupTables.VwxFromValue(w));

        int x = a.ReadSByte();
        b.SetShadow(EnumLookupTables.HjvFromKey(x));

        b.SetSpacing(a.ReadSByte());

        b.SetGap(a.ReadByte());

        short m1 = (short)a.ReadBigEndianUInt16();
        b.SetDepth(m1);

        short n1 = (short)a.ReadBigEndianUInt16();
        b.SetRank(n1);

        // Both values are read and discarded; the fields that follow depend on these four bytes
        // being consumed.
        a.ReadBigEndianUInt16();
        a.ReadBigEndianUInt16();

        b.SetSlot(a.ReadByte());

        b.SetStep(a.ReadByte());

        short p1 = (short)a.ReadBigEndianUInt16();
        b.SetPhase(p1);

        OperandWriter.DecodeFlagAndChar((int)a.ReadBigEndianUInt32(), b);

        string title;
        // The title is 16 fixed bytes. Nulls are stripped and whitespace trimmed, so a shorter
        // title padded with nulls or spaces comes out without padding.
        title = Encoding.Default.GetString(a.ReadBytes(16));
        title = OperandWriter.StripNulls(title);
        b.SetTitle(title.Trim());

        // The same object is reinterpreted here; an EntityRecord4 that is not an ImageCodecState
        // throws InvalidCastException.
        ImageCodecState om = (ImageCodecState)b;
        short chunkSize = (short)a.ReadBigEndianUInt16();
        om.SetChunkSize(chunkSize);

        short spacing = a.ReadBigEndianInt16();
        om.SetSpacing(spacing);

        short gap = (short)a.ReadBigEndianUInt16();
        om.SetGap(gap);

        a.ReadByte();
        om.SetFrameWidth(a.ReadByte());

        try
        {
            // Consumes every byte from the current position up to absolute position c as the
            // palette buffer.
            om.SetPaletteBuffer(a.ReadBytes((int)(c - a.GetBaseStream().Position)));
            int dxf = -1;
            // The loop runs at least once and continues until ReadChunk returns -1 or the stream
            // ends. Because ReadChunk casts its code to short, a chunk code of 0xFFFF comes back
            // as -1 and also stops the loop.
            do
            {
                dxf = ProtocolReader.ReadChunk(a, om);
            }
            while (dxf != -1 && a.GetBaseStream().Position < a.GetBaseStream().Length);

            // Two bytes follow the chunks: the first is skipped and the second becomes the frame
            // height.
            a.ReadByte();
            om.SetFrameHeight(a.ReadByte());
        }
        catch (IOException)
        {
            throw new SystemException("Data is corrupted. Can not read a stream");
        }
    }

    /// <summary>
    /// Reads a 32-bit length and then that many bytes, and files them under the slot whose
    /// ErrorTexts message equals c. The bytes are consumed before matching, so an unknown name
    /// throws after the stream has already moved past them.
    /// </summary>
    internal override void WriteStringOperand(BinaryStreamReader a, EntityRecord4 b, string c)
    {
        ImageCodecState om = (ImageCodecState)b;

        int size = (int)a.ReadBigEndianUInt32();
        byte[] bl = a.ReadBytes(size);

        if (ErrorTexts.GetMessage((ErrorKind)1).Equals(c))
        {
            om.SetInputBuffer(bl);
        }
        else if (ErrorTexts.GetMessage((ErrorKind)2).Equals(c))
        {
            om.SetScanOrder(bl);
        }
        else if (ErrorTexts.GetMessage((ErrorKind)3).Equals(c))
        {
            om.SetOutputBuffer(bl);
        }
        else if (ErrorTexts.GetMessage((ErrorKind)4).Equals(c))
        {
            om.SetWorkBuffer(bl);
        }
        else if (ErrorTexts.GetMessage((ErrorKind)5).Equals(c))
        {
            om.SetPreviousBuffer(bl);
        }
        else if (ErrorTexts.GetMessage((ErrorKind)6).Equals(c))
        {
            om.SetTempBuffer(bl);
        }
        else
        {
            throw new NotSupportedException("Dimension block content reader. Data type not found:" + c);
        }
    }

    /// <summary>
    /// Three cases pick the buffer and code. A length of 0 starts a new record from a header; a
    /// complete state reuses the table slot for lastCode; otherwise the in-progress payload and
    /// handle carry on.
    /// </summary>
    internal override void WriteUnaryOperand(BinaryStreamReader a, EntityBase b)
    {
        MetafileRecordState om = (MetafileRecordState)b;

        int code = -1;
        byte[] x = null;

        if (om.GetLength() == 0)
        {
            short recordSize;
            // g counts itself and the byte after it, so g - 2 more bytes are skipped; for example,
            // g = 5 skips 3 and consumes 5 in total.
            int g = a.ReadByte();
            a.ReadByte();
            a.ReadBytes(g - 2);

            // recordSize - 4 becomes both the kind and the buffer length; for example, 20 gives
            // 16.
            recordSize = (short)a.ReadBigEndianUInt16();
            om.SetKind((short)(recordSize - 4));
            x = new byte[recordSize - 4];

            code = a.ReadBigEndianUInt16();
        }
        else if (om.GetIsComplete())
        {
            code = lastCode;
            x = om.GetPayloads()[code];
        }
        else
        {
            x = om.GetPayload();
            code = om.GetHandle();
        }
        if ((x == null) || (code == -1))
        {
            throw new SystemException("Data is corrupted. Can not read a stream. Code = " + code);
        }

        try
        {
            // Fills x starting at offset GetLength(), asking for everything left except the last 2
            // bytes, which are the two trailer reads below. The count returned then advances the
            // stored length.
            int n = a.ReadInto(x, om.GetLength(), (int)(a.GetBaseStream().Length - a.GetBaseStream().Position - 2));
            om.SetLength(om.GetLength() + n);

            // When the record is finished, the length is reset so the next call parses a fresh
            // header, and lastCode becomes 0.
            if (om.GetIsFinished())
            {
                om.SetLength(0);
                lastCode = 0;
            }
            else
            {
                lastCode = code;
            }

            // A complete state keeps payloads in a table indexed by code; otherwise one payload
            // and its handle are held directly.
            if (om.GetIsComplete())
            {
                om.SetPayloadAt(code, x);
            }
            else
            {
                om.SetPayload(x);
                om.SetHandle(code);
            }
        }
        catch (IOException)
        {
            throw new SystemException("Data is corrupted. Can not read a stream");
        }

        a.ReadByte();
        om.SetTrailer(a.ReadByte());
    }

    /// <summary>
    /// c is an optional stop-code record and may be null. When this record's position is 65535 and
    /// c is complete, the payload goes into c's table and this record takes c's position.
    /// </summary>
    internal override void WriteBinaryOperand(BinaryStreamReader a, EntityBase b, EntityBase c)
    {
        MetafileRecordState om = (MetafileRecordState)b;

        int n;
        MetafileRecordState stopCodeObject = (MetafileRecordState)c;

        // The tag picks the header layout. The (CellData)6 value adds no fields. Any other
        // positive tag adds left and size, 4 bytes. The (CellData)8 value adds top as well, 2 more
        // bytes. Zero or negative tags throw.
        int tag = a.ReadByte();

        short recordsize = (short)a.ReadBigEndianUInt16();
        om.SetKind(recordsize);
        // n counts the bytes left; the size includes its own 2 bytes. For example, size 12 with
        // left and size present gives 12 - 2 - 2 - 2 = 6 before the code, and 4 data bytes after
        // it.
        n = recordsize - 2;

        if (tag == LookupTables7.LookupAltIndex((CellData)6))
        {
            om.SetMetadata((CellData)6);
        }
        else if (tag > 0)
        {
            om.SetMetadata((CellData)7);
            short line = a.ReadBigEndianInt16();
            om.SetLeft(line);
            n -= 2;

            int handle = a.ReadBigEndianUInt16();
            om.SetSize(handle);
            n -= 2;

            if (tag == LookupTables7.LookupAltIndex((CellData)8))
            {
                om.SetMetadata((CellData)8);
                short buffer = a.ReadBigEndianInt16();
                om.SetTop(buffer);
                n -= 2;
            }
        }
        else
        {
            throw new NotSupportedException("Block load obsrvr: Can't process handles tag:" + tag.ToString());
        }

        // 65535 is left unshifted because it is tested again below to decide whether the stop-code
        // record supplies the position.
        if (om.position != 65535)
        {
            om.SetPosition(ElementCache.AddOffset(om.GetPosition()));
        }

        short code = (short)a.ReadBigEndianUInt16();
        n -= 2;
        byte[] object_data = a.ReadBytes(n);

        // code is a short, so a stored 0xFFFF reads as -1 and is rejected.
        if (object_data == null || code == -1)
        {
            throw new Exception("Data is corrupted. Can not read a stream. Code = " + code.ToString());
        }
        else
        {
            if (om.position == 65535 && stopCodeObject != null && stopCodeObject.GetIsComplete())
            {
                om.SetPosition(stopCodeObject.GetPosition());
                stopCodeObject.SetPayloadAt(code, object_data);
            }
            else
            {
                om.SetPayload(object_data);
                om.SetHandle(code);
            }
        }
    }

    /// <summary>
    /// Reads a 16-bit code, a 16-bit length and that many bytes, and routes known codes to their
    /// buffers. Code 18758 and any unknown code are consumed but not stored. The code is returned
    /// so the caller's loop can stop on -1.
    /// </summary>
    private static int ReadChunk(BinaryStreamReader a, ImageCodecState b)
    {
        short code = (short)a.ReadBigEndianUInt16();

        int length = a.ReadBigEndianUInt16();

        byte[] buf = a.ReadBytes(length);

        switch (code)
        {
            case 17219: b.SetLumaTable(buf); break;
            case 17232: b.SetChromaTable(buf); break;

            case 18260: b.SetScanOrder(buf); break;
            case 20545: b.SetIndexBuffer(buf); break;
            case 18758: break;
            case 22618: b.SetMaskBuffer(buf); break;
        }

        return code;
    }
}
