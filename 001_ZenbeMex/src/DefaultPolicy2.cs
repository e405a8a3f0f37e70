/// <summary>
/// A profile fixed to one string-table name, false, no extra argument and
/// ConditionFactory.EnumCheckThree.
/// </summary>
internal sealed class DefaultPolicy2 : ProfileBase {
    internal DefaultPolicy2() : base(StringTable.GetString(1247617447), false, null, ConditionFactory.EnumCheckThree) {
    }
}
