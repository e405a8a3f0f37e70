/*
 * Reads a field value record from a bit stream. Two integers give the flags and the value type,
 * and a value encoded by type follows only when the lowest flag bit is clear. A trailing integer
 * and two text strings close the record. Positions count bits, so byte counts are multiplied by 8
 * when they are skipped.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Field;

/// <summary>
/// Reads field data.
/// </summary>
internal class FieldDataReader : TableObjectReader
{
    protected override CadFieldData ReadFieldData()
    {
        var cadFieldData = new CadFieldData();
        cadFieldData.Attribute93 = this.ReadInt();           
        cadFieldData.FieldValueDataType = this.ReadInt();

        // When bit 0 of Attribute93 is set, the record carries no value and reading goes straight
        // on to Attribute94.
        switch (cadFieldData.Attribute93 & 1)
        {
            case 1:
                break;
            default:
                switch (cadFieldData.FieldValueDataType)
                {
                    // Types 0 and 1 both hold an integer. A type not listed here reads nothing.
                    case 0x000:
                    case 0x001:
                        cadFieldData.LongValue = this.ReadInt();
                        break;
                    case 0x002:
                        cadFieldData.DoubleValue = this.ReadDoubleField();
                        break;
                    case 0x004:
                        // The short is a byte count. A length of 10 decodes 5 characters and
                        // advances 80 bits, or 96 bits when p_length comes back as -1. A length of
                        // zero or less reads and skips nothing.
                        var length = this.ReadShort();
                        if (length > 0) // Namelength in the data is without NUL
                        {
                            var buffer = ByteConverter.ReadBytesFromBits(this.GetStream(), this.position, length);
                            int p_length;
                            cadFieldData.Attribute001 = ByteConverter.DecodeUnicodeString(buffer, (length / 2), this.GetEncoding().GetStyle(), out p_length);
                            //Skip null character
                            if (p_length == -1)
                                length += 2;

                            this.position += (length * 8);
                        }
                        break;
                    case 0x008:
                        // Types 8 and 0x200 are skipped: an integer byte count is read, and the
                        // position moves past that many bytes.
                        var n = this.ReadInt();
                        this.SetPosition(this.GetPosition() + n * 8);
                        break;
                    case 0x200:
                        var n200 = this.ReadInt();
                        this.SetPosition(this.GetPosition() + n200 * 8);
                        break;
                    default:
                        break;
                }
                break;
        }
        cadFieldData.Attribute94 = this.ReadInt();
        cadFieldData.Attribute300 = this.ReadText();
        cadFieldData.Attribute302 = this.ReadText();
        return cadFieldData;
    }
}
