/// <summary>
/// Passes Apply to the base operation only for DescriptorBase targets; other targets are ignored.
/// </summary>
abstract class FilteredOperationBase : OperationBase
{
    protected FilteredOperationBase(OperationSettings settings) : base(settings)
    {
    }
    public override void Apply(OperationTarget target, DrawingState state)
    {
        if (target is DescriptorBase) 
        {
            base.Apply(target, state);
        }
    }
}
