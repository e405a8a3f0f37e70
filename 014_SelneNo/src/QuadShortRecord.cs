/*
 * An eight-byte payload holding three 16-bit integers and a flag, each stored big-endian at
 * offsets 0, 2, 4 and 6. The getters and setters read and write Data directly, so changes show in
 * the payload at once. The constructors either zero-fill the payload, pack the given values, or
 * take a caller's 8-byte array.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class QuadShortRecord : BinaryPayload {
    [JsonConstructor]
    public QuadShortRecord() {
        Data = new byte[8];
    }

    public QuadShortRecord(short first, short second, short third, bool flag) {
        Data = new byte[8];
        ByteOrderConverter.Int16ToBigEndianBytes(first).CopyTo(Data, 0);
        ByteOrderConverter.Int16ToBigEndianBytes(second).CopyTo(Data, 2);
        ByteOrderConverter.Int16ToBigEndianBytes(third).CopyTo(Data, 4);
        // The flag fills a full 16-bit slot, stored as 1 for true and 0 for false.
        ByteOrderConverter.Int16ToBigEndianBytes(Convert.ToInt16(flag)).CopyTo(Data, 6);
    }

    public QuadShortRecord(byte[] data) {
        // Any other length is rejected because every accessor reads offsets up to 7.
        if (data.Length != 8) 
            throw new Exception(StringDecoder.DecodeString(312979413));
        Data = data;
    }

    public short GetFirstShort() {
        return ByteOrderConverter.ReadInt16BigEndian(Data, 0);
    }

    public void SetFirstShort(short value) {
        ByteOrderConverter.Int16ToBigEndianBytes(value).CopyTo(Data, 0);
    }

    public short GetSecondShort() {
        return ByteOrderConverter.ReadInt16BigEndian(Data, 2);
    }

    public void SetSecondShort(short value) {
        ByteOrderConverter.Int16ToBigEndianBytes(value).CopyTo(Data, 2);
    }

    public short GetThirdShort() {
        return ByteOrderConverter.ReadInt16BigEndian(Data, 4);
    }

    public void SetThirdShort(short value) {
        ByteOrderConverter.Int16ToBigEndianBytes(value).CopyTo(Data, 4);
    }

    public bool GetFlag() {
        // Any nonzero stored value reads as true, not only 1.
        return Convert.ToBoolean(ByteOrderConverter.ReadInt16BigEndian(Data, 6));
    }

    public void SetFlag(bool value) {
        ByteOrderConverter.Int16ToBigEndianBytes(Convert.ToInt16(value)).CopyTo(Data, 6);
    }

    public override int GetSecondCode() { return 1651665268; }

    /// <summary>
    /// Reports the payload length, or 0 when Data is null.
    /// </summary>
    public override int GetThirdCode() {
        int length = 0;
        if (Data != null) 
            length += Data.Length;
        return length;
    }

    public override int GetFourthCode() { return 4; }
}
