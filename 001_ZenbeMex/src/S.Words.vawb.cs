/// <summary>
/// Contract that produces a PackedResource from a byte array.
/// </summary>
internal interface IBinaryDecoder
{
  PackedResource Derive(byte[] data);
}
