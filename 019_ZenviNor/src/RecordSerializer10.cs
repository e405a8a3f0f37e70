/// <summary>
/// Reads and writes an image descriptor as a fixed layout: five 32-bit integers, eight single
/// bytes, a 64-byte Unicode signature, then padding to an 8-byte boundary. Both methods use the
/// same field order. The last single byte holds a NibblePair, unpacked on read and packed on write.
/// </summary>
internal sealed class RecordSerializer10
{
 public static ImageDescriptor ReadRecord(System.IO.BinaryReader reader)
 {
  ImageDescriptor descriptor = new ImageDescriptor();
  descriptor.SetResolution(reader.ReadInt32());
  descriptor.SetWidth(reader.ReadInt32());
  descriptor.SetHeight(reader.ReadInt32());
  descriptor.SetChannelCount(reader.ReadInt32());
  // Enum fields are stored as raw numbers, so a value with no named member is kept as it is.
  descriptor.SetPalette((ImageKind)reader.ReadInt32());
  descriptor.SetColorType(reader.ReadByte());
  descriptor.SetBitDepth(reader.ReadByte());
  descriptor.SetCompression(reader.ReadByte());
  descriptor.SetColormap((FontCharset2)reader.ReadByte());
  descriptor.SetTransform((Compression3)reader.ReadByte());
  descriptor.SetMetadata((MetadataSet2)reader.ReadByte());
  descriptor.SetTimestamp((Interpolation)reader.ReadByte());
  descriptor.SetSource(new NibblePair(reader.ReadByte()));
  byte[] signature = reader.ReadBytes(64);
  descriptor.SetSignature(BinaryHelpers.DecodeUnicodeString(signature));
  // Before padding the record covers 20 + 8 + 64 = 92 bytes; AlignReader and AlignWriter must use
  // the same boundary to keep reading and writing in step.
  BinaryHelpers.AlignReader(reader, 8);
  return descriptor;
 }
 public static void WriteRecord(System.IO.BinaryWriter writer, ImageDescriptor descriptor)
 {
  writer.Write(descriptor.GetResolution());
  writer.Write(descriptor.GetWidth());
  writer.Write(descriptor.GetHeight());
  writer.Write(descriptor.GetChannelCount());
  writer.Write((int)descriptor.GetPalette());
  writer.Write(descriptor.GetColorType());
  writer.Write(descriptor.GetBitDepth());
  writer.Write(descriptor.GetCompression());
  writer.Write((byte)descriptor.GetColormap());
  writer.Write((byte)descriptor.GetTransform());
  writer.Write((byte)descriptor.GetMetadata());
  writer.Write((byte)descriptor.GetTimestamp());
  NibblePair source = descriptor.GetSource();
  writer.Write(source.Pack());
  writer.Write(BinaryHelpers.EncodeUnicodeFixed(descriptor.GetSignature()));
  BinaryHelpers.AlignWriter(writer, 8);
 }
}
