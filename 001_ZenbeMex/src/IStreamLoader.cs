/*
 * Single operation that takes a Stream through ReadInto.
 */
using System.IO;

#nullable disable
internal interface IStreamLoader
{
  void ReadInto(Stream stream);
}
