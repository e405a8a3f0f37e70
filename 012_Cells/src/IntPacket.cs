/// <summary>
/// Builds an 8-byte body for record type 1159: bytes 0–3 stay zero, and bytes 4–7 hold the int in
/// BitConverter's native byte order.
/// </summary>
internal sealed class IntPacket : RecordBase3
{
    internal IntPacket(int a) {
        typeCode = 1159;
        bodyBytes = new byte[8];
        System.Array.Copy(System.BitConverter.GetBytes(a), 0, this.bodyBytes, 4, 4);
    }
}
