/*
 * A binary payload over a byte buffer laid out as a big-endian short at offset 0, a big-endian
 * boolean short at offset 2, then four 10-byte entries from offset 4. The default constructor
 * allocates 44 bytes and fills each entry with a single 100 at a different position. The
 * byte-array constructor takes the buffer as given. GetThirdCode reports the buffer length, or
 * zero for null.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn), TagAttribute]
internal sealed class ViewSettingsData : BinaryPayload
{
    [JsonConstructor]
    public ViewSettingsData()
    {
        Data = new byte[44];
        SetEntry(0, new byte[] { 0, 100, 0, 0, 0, 0, 0, 0, 0, 0 });
        SetEntry(1, new byte[] { 0, 0, 0, 100, 0, 0, 0, 0, 0, 0 });
        SetEntry(2, new byte[] { 0, 0, 0, 0, 0, 100, 0, 0, 0, 0 });
        SetEntry(3, new byte[] { 0, 0, 0, 0, 0, 0, 0, 100, 0, 0 });
    }

    public ViewSettingsData(byte[] data)
    {
        this.Data = data;
    }

    public override int GetSecondCode()
    {
        return 1835628658;
    }

    public override int GetThirdCode()
    {
        int size = 0;
        if (Data != null)
        {
            size += Data.Length;
        }

        return size;
    }

    public override int GetFourthCode()
    {
        return 4;
    }

    public short GetHeaderShort()
    {
        return ByteOrderConverter.ReadInt16BigEndian(Data, 0);
    }

    public void SetHeaderShort(short a)
    {
        ByteOrderConverter.Int16ToBigEndianBytes(a).CopyTo(
            Data,
            0);
    }

    public bool GetHeaderFlag()
    {
        return System.Convert.ToBoolean(ByteOrderConverter.ReadInt16BigEndian(Data, 2));
    }

    public void SetHeaderFlag(bool a)
    {
        ByteOrderConverter.Int16ToBigEndianBytes(System.Convert.ToInt16(a)).CopyTo(
            Data,
            2);
    }

    public byte[] GetEntry(int index)
    {
        // Entry i covers bytes 4+10i through 13+10i, so index 3 ends at byte 43, the last byte of
        // the default buffer.
        CheckIndex(index);

        var ret = new byte[8 + 2];
        System.Array.Copy(
            Data,
            4 + 10 * index,
            ret,
            0,
            8 + 2);

        return ret;
    }

    public void SetEntry(int index, byte[] a)
    {
        CheckIndex(index);

        System.Array.Copy(
            a,
            0,
            Data,
            4 + 10 * index,
            8 + 2);
    }

    private static void CheckIndex(int index)
    {
        // Only indexes above 3 are rejected here; a negative index reaches Array.Copy, which
        // throws ArgumentOutOfRangeException.
        if (index > 3)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312887264));
        }
    }
}
