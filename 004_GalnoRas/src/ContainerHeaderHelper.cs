/*
 * Wraps a byte array behind a 38-byte ASCII marker, a long, a bool and the data length. Unwrapping
 * passes everything after the marker to ZipEntryReader.ReadZipStream. Input that lacks the marker
 * or is shorter than 38 bytes comes back unchanged.
 */
using System.IO;
using System.Text;

internal static class ContainerHeaderHelper
{
public static byte[] Wrap(byte[] data, long value, bool flag)
{
// Capacity 51 is the 38-byte marker plus 8, 1 and 4 bytes for the long, the bool and the int
// length.
using (MemoryStream stream = new MemoryStream(51 + data.Length))
{
using (BinaryWriter writer = new BinaryWriter(stream))
{
writer.Write(Encoding.ASCII.GetBytes("{60b5c89b-4108-45a6-8493-673a7dd2ea68}"));
writer.Write(value);
writer.Write(flag);
writer.Write(data.Length);
writer.Write(data);
return stream.ToArray();
}
}
}
[MarkerAttribute3]
public static byte[] Unwrap(byte[] data)
{
if (data == null)
{
return null;
}
using (MemoryStream stream = new MemoryStream(data))
{
if (!HasHeader(stream))
{
return data;
}
}
using (MemoryStream body = new MemoryStream(data, 38, data.Length - 38))
{
using (MemoryStream result = ZipEntryReader.ReadZipStream(body))
{
return result.ToArray();
}
}
}
public static Stream Unwrap(Stream stream)
{
if (!HasHeader(stream))
{
return stream;
}
long position = stream.Position;
stream.Position += 38L;
MemoryStream result = ZipEntryReader.ReadZipStream(stream);
// The caller's stream is put back at its original position, and the unwrapped content is returned
// as a separate stream.
stream.Position = position;
return result;
}
private static bool HasHeader(Stream stream)
{
BinaryReader reader = new BinaryReader(stream);
if (!StreamUtils.CanRead(reader, 38))
{
return false;
}
long position = stream.Position;
string marker = Encoding.ASCII.GetString(reader.ReadBytes(38));
stream.Position = position;
return marker == "{60b5c89b-4108-45a6-8493-673a7dd2ea68}";
}
}
