/// <summary>
/// Produces styles for a ChangeType: a ParagraphStyleBase from the kind alone, or a StyleBase2 from
/// the kind with text and, in the full form, an existing StyleBase2.
/// </summary>
internal interface IChangeBuilder
{
    ParagraphStyleBase ForKind(GalnoRas.Comparison.Options.ChangeType p0);

    StyleBase2 ForKindText(GalnoRas.Comparison.Options.ChangeType p0, string p1);

    StyleBase2 ForKindFull(GalnoRas.Comparison.Options.ChangeType p0, string p1, StyleBase2 p2);
}
