/*
 * Style visitor that, for each table layout kind it visits, looks up the conditional style and
 * applies its paragraph formatting and then its run formatting to Target; it does nothing when
 * there is no style.
 */
using ZenbeMex;

internal sealed class ConditionalStyleUpdater : StyleVisitor {
    public ConditionalStyleUpdater() {
    }
    protected override void ApplyTo(TableLayoutKind kind) {
        ZenbeMex.ConditionalStyle style = StyleLookup.GetConditionalStyle(kind);
        if (style == null) {
            return;
        }
        if (style.HasParagraphFormatting()) {
            style.GetParagraphFormatting().Apply(Target);
        }
        if (style.HasRunFormatting()) {
            style.GetRunFormatting().Apply(Target);
        }
    }
}
