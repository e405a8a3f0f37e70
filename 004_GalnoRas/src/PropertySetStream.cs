/*
 * Reads and writes a property set stream made of a header with a format identifier, a table that
 * gives each section's identifier and offset, and then the section bodies, which PropertySection
 * parses and serializes. The reading constructor seeks to each offset from the table, while Write
 * stores the section bodies one after another after the table and computes their offsets as it
 * goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#nullable disable
internal sealed class PropertySetStream
{
  private readonly Guid formatId = Guid.Empty;
  private readonly List<PropertySection> sections = new List<PropertySection>();

  public PropertySetStream()
  {
  }

  public PropertySetStream(Stream stream, int maxSectionCount)
  {
    stream.Position = 0L;
    BinaryReader binaryReader = new BinaryReader(stream, Encoding.Unicode);
    binaryReader.ReadUInt16();
    // The second 16-bit header field must be 0, or reading stops with NotSupportedException.
    if ((int) binaryReader.ReadUInt16() != 0)
      throw new NotSupportedException("Cannot read property set in this format.");
    binaryReader.ReadUInt32();
    this.formatId = new Guid(binaryReader.ReadBytes(16));
    int num1 = binaryReader.ReadInt32();
    // A count below 0 or above maxSectionCount leaves the set with no sections and raises no
    // error.
    if (num1 < 0 || num1 > maxSectionCount)
      return;
    Guid[] guidArray = new Guid[num1];
    int[] numArray = new int[num1];
    for (int index = 0; index < num1; ++index)
    {
      guidArray[index] = new Guid(binaryReader.ReadBytes(16));
      numArray[index] = binaryReader.ReadInt32();
    }
    for (int index = 0; index < num1; ++index)
    {
      binaryReader.BaseStream.Position = (long) numArray[index];
      this.sections.Add(new PropertySection(guidArray[index], binaryReader));
    }
  }

  public void Write(Stream stream)
  {
    BinaryWriter binaryWriter = new BinaryWriter(stream, Encoding.Unicode);
    binaryWriter.Write((ushort) 65534);
    binaryWriter.Write((ushort) 0);
    binaryWriter.Write(131333U);
    binaryWriter.Write(this.formatId.ToByteArray());
    binaryWriter.Write(this.sections.Count);
    // Each table entry is a 16-byte identifier plus a 4-byte offset, which makes 20 bytes.
    // Starting at position 0 with two sections, the header ends at 28, so the first body starts at
    // 68 and the second at 68 plus the first body's length.
    int num1 = (int) stream.Position + 20 * this.sections.Count;
    MemoryStream memoryStream = new MemoryStream();
    for (int index = 0; index < this.sections.Count; ++index)
    {
      PropertySection section = this.sections[index];
      binaryWriter.Write(section.GetFormatId().ToByteArray());
      int num2 = num1 + (int) memoryStream.Length;
      binaryWriter.Write(num2);
      byte[] array = section.ToBytes();
      memoryStream.Write(array, 0, array.Length);
    }
    stream.Write(memoryStream.GetBuffer(), 0, (int) memoryStream.Length);
  }

  public IList<PropertySection> GetSections() => (IList<PropertySection>) this.sections;
}
