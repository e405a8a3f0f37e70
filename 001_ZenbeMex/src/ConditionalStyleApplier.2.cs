/// <summary>
/// When a conditional style exists for the layout kind and has formatting, applies that formatting
/// to the visited target with ApplyTo and then MergeInto.
/// </summary>
internal sealed class ConditionalStyleApplier : Visitor
{
    public ConditionalStyleApplier()
    {
    }

    protected override void ApplyStyle(TableLayoutKind kind)
    {
        ZenbeMex.ConditionalStyle style = ConditionalStyles.GetStyle(kind);
        if (style != null && style.HasFormatting())
        {
            style.GetFormatting().ApplyTo(Target);
            style.GetFormatting().MergeInto(Target);
        }
    }
}
