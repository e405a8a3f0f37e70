/*
 * Stores a TIFF tag whose payload is an array of 4-byte floats and moves it between the tag object
 * and a TIFF stream. A single float is read from the entry itself, while longer arrays are read
 * from and written to data at a separate offset. CreateInstance and CopyInstanceData together
 * produce a copy that owns its own cloned array.
 */
using System;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class FloatArrayTag : TiffTagBase
{
  private float[] values;

  public FloatArrayTag(TiffTags tagId)
    : base((ushort) (int) tagId)
  {
  }

  public FloatArrayTag(ushort tagId)
    : base(tagId)
  {
  }

  public float[] GetValues() => this.values;

  public void SetValues(float[] value) => this.values = value;

  public override uint ElementSize => 4;

  public override Array ArrayValue => (Array) this.values;

  public override TiffDataTypes TagType => TiffDataTypes.Float;

  public override object Value
  {
    get => (object) this.values;
    set
    {
      // Accepts null or a float[]. Any other type throws, so the as cast below never silently
      // turns a wrong type into null.
      if (value != null && !(value is float[]))
        throw new ArgumentException(StringTable.DecodeString(2109698148));
      this.values = value as float[];
    }
  }

  public override long WriteAdditionalData(TiffStreamWriter writer)
  {
    if (writer == null)
      throw new ArgumentNullException(StringTable.DecodeString(2109699977));
    long written = 0;
    long count = ((Array) this.values).LongLength;
    // One float fits in the 4-byte entry, so only arrays longer than one are written here. Three
    // floats report 12 bytes, while one or zero report 0.
    if (count > 1L)
    {
      writer.WriteFloatArray(this.values);
      written = count * 4L;
    }
    return written;
  }

  protected override void ReadData(TiffStreamReader reader, long offset, long count)
  {
    if (count == 1L)
    {
      this.values = reader.ReadFloatArray(offset, 1L);
    }
    else
    {
      // With more than one value the entry holds an offset. If the data would run past the stream
      // end, the values stay as they were: for example, 5 floats at offset 100 need bytes up to
      // 120, which is past the end of a 110-byte stream.
      long dataOffset = reader.ReadULong(offset);
      if (dataOffset + count * 4L > reader.Length)
        return;
      this.values = reader.ReadFloatArray(dataOffset, count);
    }
  }

  protected override TiffDataType CreateInstance() => (TiffDataType) new FloatArrayTag(this.TagId);

  protected override void CopyInstanceData(TiffDataType target)
  {
    ((FloatArrayTag) target).values = ArrayHelper.CloneFloats(this.values);
    base.CopyInstanceData(target);
  }

  protected override void WriteElementData(TiffStreamWriter writer)
  {
    writer.WriteFloatArray(this.values);
    // Pads the inline field to 4 bytes: one float needs no padding, and an empty array gets 4 zero
    // bytes.
    writer.Write(new byte[4 - this.values.Length * 4]);
  }
}
