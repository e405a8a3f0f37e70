/*
 * A DualStringLayer record that adds a required inner CadName and an optional label. It serialises
 * a fixed type tag, the label as length-prefixed Unicode, the inner record, and then the base Name
 * and Caption, and it reports a size built from the same parts.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class PsdNamedRecord : DualStringLayer
{
    private CadName innerRecord;
    private string label;

    public PsdNamedRecord(CadName first, CadName inner, CadName second, CadName third)
      : base(first, second, third)
    {
      if (inner == null)
        throw new ArgumentNullException(ResourceStrings2.GetString(-923783520));
      this.innerRecord = inner;
    }

    /// <summary>
    /// The same constant that WriteContent writes first.
    /// </summary>
    public override int GetPayloadSize() => 1164864882;

    public string GetLabel() => this.label;

    public void SetLabel(string value) => this.label = value;

    public CadName GetInnerRecord() => this.innerRecord;

    public void SetInnerRecord(CadName value)
    {
      // Null is rejected here as in the constructor, so innerRecord is never null.
      if (value == null)
        throw new ArgumentNullException(ResourceStrings2.GetString(-923783499));
      this.innerRecord = value;
    }

    public override int GetRecordCount()
    {
      // Must stay in step with WriteContent: the base count, plus the measured label, plus the
      // inner record's own size.
      return base.GetRecordCount() + PsdStreamHelper.MeasureUnicodeString(this.GetLabel()) + this.innerRecord.GetSize();
    }

    protected override void WriteContent(StreamContainer stream)
    {
      stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1164864882));
      PsdStreamHelper.WriteLengthPrefixedUnicode(stream, this.GetLabel());
      this.innerRecord.WriteTo(stream);
      this.Name.WriteTo(stream);
      this.Caption.WriteTo(stream);
    }
}
