/*
 * Reads one PackedBitFields2 from the reader and returns the filled struct.
 */
using System.IO;

namespace ZenviNor.Internal
{
  internal struct ValueReader
  {
    public PackedBitFields2 Fields;

    public ValueReader Read(BinaryReader reader)
    {
      this.Fields = default(PackedBitFields2).Read(reader);
      return this;
    }
  }
}
