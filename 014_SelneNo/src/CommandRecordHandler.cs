/// <summary>
/// Runs one operand-reading step. Strings go to the progress sink, and integers and reals are
/// pushed onto palette. If the sink is an IMemoryBuffer not yet marked completed, the raw bytes the
/// step consumed are copied into its stream.
/// </summary>
internal sealed class CommandRecordHandler : ExportPipelineBase
{
  protected override void RunStep(SequenceCursor a)
  {
    DictOperandReader reader = (DictOperandReader) a;
    IMemoryBuffer buffer = this.GetProgressSink() as IMemoryBuffer;
    int pointer,
    size = reader.CurrentIndex();
    // Reset first, so that IsCompleted afterwards reflects only this step.
    if (buffer != null)
      buffer.SetCompleted(false);
    switch (reader.GetOperandKind())
    {
      case ActionKind.String:
        string text = reader.ReadStandardString();
        if (text == null)
        {
          this.LogOnce((string) null);
          break;
        }
        this.GetProgressSink().WriteString(text);
        break;
      case ActionKind.Integer:
        this.palette.Push(reader.ReadInteger());
        break;
      case ActionKind.Real:
        this.palette.Push(reader.ReadReal());
        break;
    }
    int end = reader.CurrentIndex();
    if (buffer == null || buffer.IsCompleted())
      return;
    // Copies the source bytes from the index before the read up to the index after it.
    for (pointer = size; pointer < end; ++pointer)
      buffer.GetStream().WriteByte(reader.Source()[pointer]);
  }

  protected override SequenceCursor CreateRunner(ByteSegmentBuffer a) => new DictOperandReader(a);
}
