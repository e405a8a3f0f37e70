/// <summary>
/// Records a level index and an integer at construction, marked as a Set on a level target; Apply
/// writes that integer into the fill of the indexed level's format in the numbering state it is
/// given.
/// </summary>
internal sealed class FillOperation : ListOperationBase
{
    private readonly int value;

    internal FillOperation(OperationContext context, int index, int value) : base(context, OperationKind.Set, string.Empty)
    {
        SetTargetKind(TargetKind.Level);
        SetTargetIndex(index);
        this.value = value;
    }

    internal override void Apply(ListNumberingState state)
    {
        state.GetLevel(GetTarget().GetIndex()).GetFormat().GetFill().SetValue(value);
    }
}
