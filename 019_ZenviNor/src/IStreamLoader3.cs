/*
 * Produces shared streams from a Stream, with an optional leaveOpen flag, and releases them.
 */
using ZenviNor;
using System.IO;

#nullable disable
internal interface IStreamLoader3
{
  SharedStream Load(Stream stream, bool leaveOpen);

  SharedStream Load(Stream stream);

  void Release(SharedStream stream);
}
