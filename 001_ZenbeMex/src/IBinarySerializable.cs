/*
 * Contract for types that write themselves to a BinaryWriter.
 */
using System.IO;

#nullable disable
internal interface IBinarySerializable
{
  void WriteTo(BinaryWriter writer);
}
