/*
 * Stores a key and a label string as one named record in a CompoundStorage. Reading takes each
 * string as an Int16 byte count followed by that many bytes decoded with code page 1251, and
 * WriteData writes both through StringEncoder with the same code page. FromStorage returns null
 * when the storage has no entry under the record name, the same name RecordName reports.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class LegacyStringPair : BinaryRecordBase2
{
    private readonly string key;

    private readonly string label;

    internal LegacyStringPair(string keyText, string labelText)
    {
        key = keyText;
        label = labelText;
    }

    private LegacyStringPair(BinaryReader reader)
    {
        // The length is a signed 16-bit count of bytes, not of characters.
        int count = reader.ReadInt16();
        key = Encoding.GetEncoding(1251).GetString(reader.ReadBytes(count));
        // Trim('\0') strips NUL characters from both ends, so padding at either end is dropped.
        key = key.Trim('\0');
        int count2 = reader.ReadInt16();
        label = Encoding.GetEncoding(1251).GetString(reader.ReadBytes(count2));
        label = label.Trim('\0');
    }

    internal static LegacyStringPair FromStorage(CompoundStorage storage)
    {
        if (!storage.ContainsKey(StringTable.cgza(1247312045)))
        {
            return null;
        }
        return new LegacyStringPair(new BinaryReader(storage.exmz(StringTable.cgza(1247312045))));
    }

    protected override void WriteData(BinaryWriter writer)
    {
        // A string for which StringHelper.dwlf returns false is written as an empty string
        // instead.
        StringEncoder.bamx(writer, StringHelper.dwlf(key) ? key : string.Empty, 1251, true);
        StringEncoder.bamx(writer, StringHelper.dwlf(label) ? label : string.Empty, 1251, true);
    }

    [SpecialName]
    protected override string RecordName()
    {
        return StringTable.cgza(1247312045);
    }

    internal string GetKey()
    {
        return key;
    }

    internal string GetLabel()
    {
        return label;
    }
}
