/*
 * Decodes bit fields from integers and bytes into an EntityRecord4, and declares abstract hooks
 * through which subclasses write int, string, unary and binary operands to a BinaryStreamReader.
 * Each decoder renders its input with ByteConverter4.ToBinaryString, cuts fixed character ranges
 * out of the result, parses each range as base 2, and maps the number through lookup tables before
 * storing it on the record.
 */
using System;
using System.IO;
using System.Text;

abstract class OperandWriter
{
    internal abstract void          WriteIntOperand(BinaryStreamReader USBDevice, EntityRecord4 iMapiMessage, int position);
                    
    internal abstract void          WriteStringOperand(BinaryStreamReader USBDevice, EntityRecord4 iMapiMessage, string message);
                    
    internal abstract void          WriteUnaryOperand(BinaryStreamReader USBDevice, EntityBase iUsbCore);
                    
    internal abstract void          WriteBinaryOperand(BinaryStreamReader USBDevice, EntityBase iUsbCore, EntityBase iUsbInterface);

    internal static void EmitOperands(SequenceKind jpegMarker, EntityRecord4 pluginSession)
    {
        // One SequenceKind selects all three tables, so the indices, values and offsets on the
        // record come from a matching set.
        pluginSession.SetIndices(LookupTables5.GetTableA(jpegMarker));
        pluginSession.SetValues(LookupTables5.GetTableB(jpegMarker));
        pluginSession.SetOffsets(LookupTables5.GetTableC(jpegMarker));
    }

    internal static void DecodeRegisterFields(int dpi, EntityRecord4 session)
    {
        string dpiString = ByteConverter4.ToBinaryString(dpi);
        // Convert.ToInt32(s, 2) treats the first character of a range as its highest bit, so "10"
        // gives 2. The reads use index 31, indices 28–29 and indices 23–26, so the string needs at
        // least 32 characters.
        int xDpiBinInt = Convert.ToInt32(dpiString.Substring(31), 2);
        session.SetBrush(EnumLookupTables.CviFromValue(xDpiBinInt));

        int xDpiUnits = Convert.ToInt32(dpiString.Substring(28, 2), 2);
        session.SetStyle(EnumLookupTables.VmxFromValue(xDpiUnits));
        int yDpiBinInt = Convert.ToInt32(dpiString.Substring(23, 4), 2);
        session.SetMode(EnumLookupTables.EkuFromValue(yDpiBinInt));
    }
    
    internal static void DecodeTwoByteOperand(byte[] blockTypeBytes, EntityRecord4 session) 
    {
        string bintemp = ByteConverter4.ToBinaryString(blockTypeBytes[0]);
        // The bits of byte 1 come first. With eight characters per byte, the first four characters
        // are the high bits of byte 1 and form the block type, and the remaining twelve form the
        // size.
        string blockTypeString = ByteConverter4.ToBinaryString(blockTypeBytes[1]) + bintemp;

        int blockType = Convert.ToInt32(blockTypeString.Substring(0, 4), 2);
        session.SetFont(EnumLookupTables.QeqFromValue(blockType));

        int structureSize = Convert.ToInt32(blockTypeString.Substring(4), 2);
        // SetFont has to run before this line because the fallback reads GetFont. When LabelTable
        // has no entry, the text is built from the size and FlagOfQeq of that font.
        string str = LabelTable.GetLabel(structureSize)
                     ?? (structureSize + EnumLookupTables.FlagOfQeq(session.GetFont())).ToString();

        session.SetLabel(str);
    }

    internal static void DecodeFlagAndChar(int structLengthNumInt, EntityRecord4 session)
    {
        string structLengthString = ByteConverter4.ToBinaryString(structLengthNumInt);
        // Index 0 is the lock flag, where 0 means locked. Indices 1–6 give a character code from 0
        // to 63, and indices 8–30 give the count.
        int lengthInInt = Convert.ToInt32(structLengthString.Substring(8, 23), 2);
        session.SetCount(lengthInInt);

        int colorFlagInt = Convert.ToInt32(structLengthString.Substring(0, 1), 2);
        if (colorFlagInt == 0)
        {
            session.SetIsLocked(true);
        }
        else
        {
            session.SetIsLocked(false);
        }
        int asciiCodeInt = Convert.ToInt32(structLengthString.Substring(1, 6), 2);
        session.SetCharacter((char)asciiCodeInt);
    }

    internal static string StripNulls(string str)
    {
        StringBuilder result = new StringBuilder();
        // Every '\0' is removed, not only trailing ones, so "a\0b\0" becomes "ab". A null str
        // throws.
        foreach (var ch in str.ToCharArray())
        {
            if (ch != '\0')
            {
                result.Append(ch);
            }
        }
        return result.ToString();
    }

    [STAThread]
    public static void Main(string[] args)
    {
        BinaryStreamReader usbDevice = new BinaryStreamReader(new MemoryStream(new byte[] { 15, 0 }));
        System.Console.Out.WriteLine(usbDevice.ReadBigEndianUInt16());
    }
}
