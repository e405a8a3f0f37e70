/// <summary>
/// WriteContent builds an OpacityRecord for the layer, sets it to the data stream length cast to
/// int, writes the base content, then applies the record to the writer.
/// </summary>
internal sealed class EmbeddedDataBlock : ProfileElement
{
  private OpacityRecord record;

  internal EmbeddedDataBlock(RenderContext3 context)
    : base(context)
  {
  }

  public override void WriteContent(ImageResourceWriter writer)
  {
    this.record = new OpacityRecord(this.GetLayer());
    this.record.SetOpacity((int) this.GetDataStream().Length);
    base.WriteContent(writer);
    this.record.ApplyTo(writer);
  }

  internal override void WriteFields(ImageResourceWriter writer)
  {
    // record is null until WriteContent has created it.
    writer.WriteNamedValue("OleData", this.record.DescribeIndex());
  }

  internal override string BlockKey => "Ole";
}
