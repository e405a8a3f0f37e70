/// <summary>
/// Overrides two AttributeWriter hooks. aamw sets one class attribute to ColorKind2.eznz and then
/// calls AttributeWriter.bjxg. acqx sets a width attribute, 12 units of kind 4 when built with true
/// or 1 unit of kind 7 otherwise, plus a second attribute set to ColorKind2.ezmp.
/// </summary>
internal sealed class FlagDependentWriter : AttributeWriter {
    private readonly bool useLargeWidth;
    internal FlagDependentWriter(bool largeWidth) {
        useLargeWidth = largeWidth;
    }
    protected override void aamw(DocumentContext5 context, FieldCollection tmp) {
        tmp.Set((PropertyEntry)new ClassAttribute((string)StringTable.cgza(1247615198), (ColorKind2)ColorKind2.eznz));
        AttributeWriter.bjxg(context, tmp, false);
    }
    protected override void acqx(DocumentContext5 context, FieldCollection tmp) {
        ColorKind2 width = (this.useLargeWidth ? ((ColorKind2)new CellWidth(12.0, (UnitKind)4)) : ((ColorKind2)new CellWidth(1.0, (UnitKind)7)));
        tmp.Set((PropertyEntry)new ClassAttribute((string)StringTable.cgza(1247103544), (ColorKind2)width));
        tmp.Set((PropertyEntry)new ClassAttribute((string)StringTable.cgza(1247207591), (ColorKind2)ColorKind2.ezmp));
    }
}
