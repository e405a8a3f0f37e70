/// <summary>
/// Sets the current stroke or fill color space from an operand name. The name is first resolved
/// through ItemFactory, and if that gives the default item, the context's resource color spaces are
/// searched. The graphics state then receives the space's initial color, followed by the space
/// itself.
/// </summary>
internal sealed class ValueStoreOperation : OperationBase2
{
    private readonly bool isStroking;

    public ValueStoreOperation(bool i, OperationContext d)
        : base(LayoutType.ColorSpace, d, 1)
    {
        this.isStroking = i;
    }

    internal override void Execute()
    {
        CheckOperands();
        string name = OperationBase2.GetOperandName(this.GetOperands()[0]);
        ICollectionSource<ArrayMapper> mappers = GetContext().GetResources()?.GetColorSpaces();
        ArrayMapper mapper = ItemFactory.CreateByName(name, null, 8);
        if (mapper is DefaultItem && mappers != null)
        {
            mapper = mappers.Find(name);
        }
        if (this.isStroking)
        {
            GetContext().GetGraphicsState().SetStroke(mapper.CreateColor((ArraySlice<float>)mapper.GetInitialValues()));
            GetContext().GetGraphicsState().SetStroke(mapper);
            return;
        }

        GetContext().GetGraphicsState().SetFill(mapper.CreateColor((ArraySlice<float>)mapper.GetInitialValues()));
        GetContext().GetGraphicsState().SetFill(mapper);
    }
}
