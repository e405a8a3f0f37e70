/// <summary>
/// Builds a type-1163 record whose 8-byte body holds value in bytes 4 to 7.
/// </summary>
internal sealed class IntegerPacket : RecordBase3 {
    internal IntegerPacket(int value)
    {
        typeCode = 1163;
        bodyBytes = new byte[8];
        System.Array.Copy(System.BitConverter.GetBytes(value), 0, bodyBytes, 4, 4);
    }
}
