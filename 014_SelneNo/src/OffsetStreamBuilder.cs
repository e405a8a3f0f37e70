/*
 * Concatenates byte arrays into one buffer and records cumulative offsets, so segment i spans
 * offsets i to i+1. Appending 3 then 5 bytes gives offsets 0, 3, 8 and two segments. With no
 * appends, the offsets are just 0 and there are zero segments.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class OffsetStreamBuilder
{
  private List<int> offsets = new List<int>();
  private MemoryStream stream;
  private int totalLength;
  private byte flags;

  public OffsetStreamBuilder(byte a)
  {
    this.stream = new MemoryStream();
    this.flags = a;
  }

  public void AppendData(byte[] a)
  {
    if (this.offsets.Count == 0)
      this.offsets.Add(0);
    this.stream.Write(a, 0, a.Length);
    this.totalLength += a.Length;
    this.offsets.Add(this.totalLength);
  }

  public SegmentInfo Build()
  {
    SegmentInfo info = new SegmentInfo();
    // The stream is closed here, so later AppendData calls fail. ToArray still works on a closed
    // MemoryStream.
    this.stream.Close();
    info.SetBuffer(this.stream.ToArray());
    if (this.offsets.Count == 0)
      this.offsets.Add(0);
    info.SetSegmentCount(this.offsets.Count - 1);
    info.SetBreaks(this.offsets.ToArray());
    info.SetFlags(this.flags);
    return info;
  }
}
