/*
 * Reports serialized size and writes itself, in full or partial form.
 */
using System.IO;

#nullable disable
internal interface IChecksummable
{
  int GetSerializedSize(bool full);

  void WriteTo(BinaryWriter writer, bool full);

  int GetHashCode();
}
