/*
 * Contract that maps an int index to segment and offset ints and exposes a Stream.
 */
using System.IO;

internal interface IStreamSource4
{
  int ReadSegment(int index);

  int ReadOffset(int index);

  Stream Stream();
}
