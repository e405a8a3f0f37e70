/// <summary>
/// Field run that passes itself to the visitor's VisitFlaggedNode and reports its source's Flag,
/// casting the source to FlagSource.
/// </summary>
internal sealed class FlaggedNode : FieldRun
  {
    public FlaggedNode(LayoutEntity2 entity)
      : base(entity)
    {
    }

    internal override void Layout(DocumentVisitor4 visitor) => visitor.VisitFlaggedNode(this);

    internal bool IsFlagSet() => ((FlagSource) this.GetSource()).Flag;
  }
