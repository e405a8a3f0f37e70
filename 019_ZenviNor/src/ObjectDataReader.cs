/*
 * Reads and writes a record made of a compact short, a variable-length integer and a flags byte,
 * optionally followed by a name and a description string. ReadFlags consumes these in order from
 * m_data, advancing m_position after each codec, and turns the integer into a short index based on
 * its high byte. Flush, WriteEntityFlags and WriteEntityHandle emit the same layout to the owner's
 * stream. Strings go through StringRecord using the context set at construction.
 */
using System.Collections.Generic;
using System.Text;

internal class ObjectDataReader : ExtendedRecord4
{
    public ObjectDataReader(BitWriter5 writer, DimensionData document) : base(writer)
    {
        SetContext(document);
    }

    public override short ReadFlags()
    {
        int sizeOfDataObject;
        short mSecantOfDataObject;
        // Each codec starts at the current offset and m_position is copied back afterwards, so
        // these three reads must stay in this order. The compact short's value is discarded.
        CompactShortCodec invokeAcDs = new CompactShortCodec(m_data, GetOffset());
        invokeAcDs.ReadCompactShort();
        m_position = invokeAcDs.GetOffset();

        BitStreamCodec excelSheetFile = new BitStreamCodec(m_data, GetOffset());
        sizeOfDataObject = excelSheetFile.ReadVarInt();
        m_position = excelSheetFile.GetOffset();

        BitStream2 dataExtractor = new BitStream2(m_data, GetOffset());
        byte tmpFlags = dataExtractor.ReadBitByte();
        m_position = dataExtractor.GetOffset();

        if ((tmpFlags & 0x01) == 0x01)
        {
            SetName(ReadString());
        }

        if ((tmpFlags & 0x02) == 0x02)
        {
            SetDescription(ReadString());
        }

        // The high byte selects how the index is derived. 0xC3000007 has high byte 195 and yields
        // 7. 0x010000FF has an odd unlisted high byte and yields 255. An even unlisted high byte
        // treats the low three bytes as red, green and blue and takes the index PaletteColor2
        // computes from them.
        switch ((byte)(sizeOfDataObject >> 24))
        {
            case 192:
            case 200:
                mSecantOfDataObject = 0x100;
                break;
            case 193:
                mSecantOfDataObject = 0;
                break;
            case 194:
                PaletteColor2 fileGeneratedData = new PaletteColor2((byte)(sizeOfDataObject >> 16), (byte)(sizeOfDataObject >> 8), (byte)sizeOfDataObject, new ObjectTable(ArgbColor3.Black.ToArgb()));
                // Only the color paths keep the raw integer through SetExtraIndex, and Flush later
                // writes that integer back.
                SetExtraIndex(sizeOfDataObject);
                mSecantOfDataObject = fileGeneratedData.GetIndex();
                break;
            case 195:
                mSecantOfDataObject = (short)((sizeOfDataObject & 0xFF));
                break;
            default:
                if (((sizeOfDataObject >> 24) & 0x01) == 0x01)
                {
                    mSecantOfDataObject = (short)((sizeOfDataObject & 0xFF));
                }
                else
                {
                    PaletteColor2 generatedRegistrationData = new PaletteColor2((byte)(sizeOfDataObject >> 16), (byte)(sizeOfDataObject >> 8), (byte)sizeOfDataObject, new ObjectTable(ArgbColor3.Black.ToArgb()));
                    mSecantOfDataObject = generatedRegistrationData.GetIndex();
                    SetExtraIndex(sizeOfDataObject);
                }
                break;
        }

        SetFlags(mSecantOfDataObject);
        return mSecantOfDataObject;
    }

    public override void WriteFlags(short value)
    {
        WriteEntityFlags(value);
    }

    public override void Flush()
    {
        int? procIntPIntPInt;
        byte a_byte;

        CompactShortCodec dataInsertionPoint = new CompactShortCodec(GetOwner());
        dataInsertionPoint.WriteCompactShort(0);

        BitStreamCodec excelSheetFilePost = new BitStreamCodec(GetOwner());
        procIntPIntPInt = GetExtraIndex();
        // A missing extra index is written as 0.
        excelSheetFilePost.WriteVarInt(procIntPIntPInt.GetValueOrDefault());

        BitStream2 dataExtractor = new BitStream2(GetOwner());
        a_byte = 0;
        if (!string.IsNullOrEmpty(GetName()))
        {
            a_byte |= 0x01;
        }

        if (!string.IsNullOrEmpty(GetDescription()))
        {
            a_byte |= 0x02;
        }

        // The flags byte comes before the strings, in the order ReadFlags expects: the name under
        // bit 0x01, then the description under 0x02. Null or empty strings count as absent.
        dataExtractor.WriteByteBits(a_byte, false);

        if ((a_byte & 0x01) == 0x01)
        {
            WriteString(GetName());
        }

        if ((a_byte & 0x02) == 0x02)
        {
            WriteString(GetDescription());
        }
    }

    internal void WriteEntityFlags(int value)
    {
        byte acds3760Byte = 0;

        CompactShortCodec dataInsertionPoint = new CompactShortCodec(GetOwner());
        dataInsertionPoint.WriteCompactShort(0);

        BitStreamCodec excelSheetFile = new BitStreamCodec(GetOwner());
        // Only the low byte of value survives. The constant is 0xC3000000, so value 300 becomes
        // 0xC300002C, which the 195 case in ReadFlags decodes as 44.
        int mFrdc98 = ((byte)value) | -1023410176;
        excelSheetFile.WriteVarInt(mFrdc98);

        BitStream2 dataExtractor = new BitStream2(GetOwner());
        // A zero flags byte means that no name or description follows.
        dataExtractor.WriteByteBits(acds3760Byte, false);
    }

    internal void WriteEntityHandle(int value)
    {
        CompactShortCodec dataInsertionPoint = new CompactShortCodec(GetOwner());
        dataInsertionPoint.WriteCompactShort(0);

        BitStreamCodec excelSheetFile = new BitStreamCodec(GetOwner());
        // Masking leaves a zero high byte, so on reading this value falls into the default
        // branch's color path. For example, 0x12345678 is stored as 0x345678.
        int mFrdc98 = ((int)value) & 0x00FFFFFF;
        excelSheetFile.WriteVarInt(mFrdc98);

        BitStream2 dataExtractor = new BitStream2(GetOwner());
        // Flag 0x01 announces a name, so ReadFlags reads the string written next back as the name.
        dataExtractor.WriteByteBits(1, false);
        WriteString(ResourceStrings2.GetString(-923297394));
    }

    protected virtual string ReadString()
    {
        StringRecord mProfolder = new StringRecord(m_data, GetOffset(), GetContext());
        string mProfolderValue = mProfolder.ReadString();
        ObjectDataReader dwgHandle = this;
        long mProfolderRock = mProfolder.GetOffset();
        // Moves past the string so the next read starts right after it.
        dwgHandle.m_position = mProfolderRock;
        return mProfolderValue;
    }

    protected virtual void WriteString(string value)
    {
        StringRecord acds3766GvvWrapper = new StringRecord(GetOwner(), GetContext());
        acds3766GvvWrapper.WriteString(value);
    }
}
