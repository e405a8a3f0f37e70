/// <summary>
/// Component that gets and sets an ICursor in an EvalContext, rebases itself and reports its
/// CellFlags3 kind.
/// </summary>
internal interface DescriptorBase : ComponentBase
{
    ICursor Get(EvalContext context);
    void Set(EvalContext context, ICursor cursor);
    DescriptorBase Rebase(EvalContext context);
    CellFlags3 Kind();
}
