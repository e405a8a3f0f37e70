/// <summary>
/// A block of layout kind 10 that takes three parameters. BindFields calls cqfv first, then passes
/// parameters 0 and 1 through cqfr into the float command and the float option. Parameter 2 goes
/// through cqfs into the choice binding.
/// </summary>
internal sealed class FieldBindingTask : BlockBase
{
    public FieldBindingTask(BlockSource source) : base((LayoutKind)10, source, FieldBindingTask.ParameterCount) { }
    internal override void BindFields() {
        cqfv();
        FloatPropertyCommand floatCommand = new FloatPropertyCommand(cqft());
        FloatOptionNode floatOption = new FloatOptionNode(cqft());
        ChoiceFieldBinding choiceBinding = new ChoiceFieldBinding(cqft());
        floatCommand.ApplyValue(BlockBase.cqfr(cqfs()[0]));
        floatOption.ApplyValue(BlockBase.cqfr(cqfs()[1]));
        choiceBinding.dihf(BlockBase.cqfs(cqfs()[2]));
    }
    internal const int ParameterCount = 3;
}
