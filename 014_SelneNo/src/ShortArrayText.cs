/*
 * Lazily decodes a run of 16-bit values from a reader and formats them as text separated by
 * spaces.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ShortArrayText : LazyValue2<ushort[]>
{
  /// <summary>
  /// Reads cnhb() / 2 little-endian values starting at offset cngz(); an odd cnhb() drops the last
  /// byte, so 7 gives 3 values.
  /// </summary>
  protected override ushort[] CreateValue()
  {
    ushort[] numArray = new ushort[this.cnhb() / 2];
    BinaryReader mBinaryReader = this.cnhe();
    mBinaryReader.BaseStream.Position = (long) this.cngz();
    for (int index = 0; index < numArray.Length; ++index)
      numArray[index] = mBinaryReader.ReadUInt16();
    return numArray;
  }

  public override string ToString()
  {
    // The builder's starting capacity is cnhb() capped at 4194304; it only sizes the buffer and
    // does not limit the output.
    int num = 4194304;
    if (this.cnhb() < num)
      num = this.cnhb();
    StringBuilder stringBuilder = new StringBuilder(num);
    ushort[] ushortArray = this.GetValue();
    for (int index = 0; index < ushortArray.Length; ++index)
      stringBuilder.Append(ushortArray[index]).Append(' ');
    // Removes the trailing space, and Math.Max keeps an empty array's text at length 0.
    stringBuilder.Length = Math.Max(0, stringBuilder.Length - 1);
    return stringBuilder.ToString();
  }
}
