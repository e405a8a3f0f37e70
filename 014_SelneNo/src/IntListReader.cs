/*
 * Reads UInt16-counted lists of UInt16 values into integer lists, and can store a list as an array
 * in the cache.
 */
using System.Collections.Generic;

internal sealed class IntListReader : CmxRecordReader, IEncoder<List<int>>
{
  public void Encode(StreamFilterState a, List<int> b) => this.ReadList(a, b);

  public void EncodeWithQuality(StreamFilterState a, List<int> b, byte c, int g)
  {
    // Only quality value 1 reads anything; any other value leaves the list unchanged.
    if (c != (byte) 1)
      return;
    this.ReadList(a, b);
  }

  public void EncodeWithTag(StreamFilterState a, List<int> b, ushort c) => a.GetCache().GetArrays()[(int) c] = b.ToArray();

  private void ReadList(StreamFilterState a, List<int> b)
  {
    ushort length = a.GetReader().ReadUInt16();
    // ClampCount may reduce the count; it is passed 2, the byte width of each entry.
    this.ClampCount(a, ref length, 2);
    for (ushort index = 0; (int) index < (int)length; ++index)
      b.Add((int)a.GetReader().ReadUInt16());
  }
}
