/// <summary>
/// A profile built from a string-table name, false, ColorKind2.ezlr and three combined conditions.
/// </summary>
internal sealed class DefaultStyle : ProfileBase {
	internal DefaultStyle()
		: base(StringTable.cgza(1247614341), false, ColorKind2.ezlr, ConditionFactory.Combine(new Condition2[] { ConditionFactory.alaa, ConditionFactory.alab, ConditionFactory.OfItem(ColorKind2.ezlr) })) { }
}
