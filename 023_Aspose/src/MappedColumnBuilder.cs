/// <summary>
/// Builds one RuleMatcher per item of gex.ivv(), and every item must be a CloseCommand.
/// </summary>
internal sealed class MappedColumnBuilder : ColumnBinding
{
  internal MappedColumnBuilder(OperationDispatcher dispatcher, ChannelOptions options) : base(dispatcher, options)
  {
  }

  protected override void BuildColumns()
  {
    this.c = new ChannelSlot[this.gex.ivv().Count];
    for (int index = 0; index < this.gex.ivv().Count; ++index)
    {
      CloseCommand command = (object) this.gex.ivv()[index] as CloseCommand;
      // Any other item, null included, aborts the build with ProcessingException2 formatted with
      // gex.ivt(); slots filled before it stay in c.
      if (command == null)
        throw new ProcessingException2(string.Format(ResourceCache.Lookup(596729880), (object) this.gex.ivt()));
      this.c[index] = new RuleMatcher(command, this.gex);
    }
  }
}
