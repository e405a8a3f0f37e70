/// <summary>
/// Returns a BooleanValue that is the short-circuit OR of the first two arguments' IsEnabled
/// results. It declares two inputs and two outputs and matches only flag 4.
/// </summary>
internal sealed class OrCombiner : BinaryOperatorBase2 {
    public OrCombiner() {
    }
    protected override FieldResult BuildOr(ArgumentList2 arguments) {
        return new BooleanValue(arguments[0].IsEnabled() || arguments[1].IsEnabled());
    }
    protected override int GetInputCount() {
        return 2;
    }
    protected override int GetOutputCount() {
        return 2;
    }
    protected override bool MatchesFlag(ModeFlag2 flag) {
        return flag == (ModeFlag2)4;
    }
}
