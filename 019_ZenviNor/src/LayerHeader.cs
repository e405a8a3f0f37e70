/*
 * Reads a layer header: a flag block, then four unsigned 32-bit values in fixed order. The struct
 * fills itself and returns a copy.
 */
using System.IO;

internal struct LayerHeader
{
  public BitFlags2 header;
  public uint flags;
  public uint width;
  public uint height;
  public uint count;

  public LayerHeader ReadFrom(BinaryReader br)
  {
    BitFlags2 bitFlags = default(BitFlags2);
    this.header = bitFlags.Read(br);
    this.flags = br.ReadUInt32();
    this.width = br.ReadUInt32();
    this.height = br.ReadUInt32();
    this.count = br.ReadUInt32();
    return this;
  }
}
