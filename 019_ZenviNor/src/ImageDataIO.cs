/*
 * Wraps a byte array in a payload object, and writes a payload's whole byte array to a binary
 * writer with no length prefix.
 */
using System.IO;

internal static class ImageDataIO
{
    public static BinaryPayload5 CreateFromBytes(byte[] data)
    {
        var payload = new BinaryPayload5();
        payload.SetData(data);
        return payload;
    }

    public static void WriteData(BinaryPayload5 payload, BinaryWriter writer)
    {
        writer.Write(payload.GetData(), 0, payload.GetData().Length);
    }
}
