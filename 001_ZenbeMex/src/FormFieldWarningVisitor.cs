/// <summary>
/// Walks fields and raises a data-loss warning through the supplied warnings sink once for each
/// form field it visits, then continues the walk; the override for field separators does nothing.
/// </summary>
internal sealed class FormFieldWarningVisitor : FieldUpdaterBase
{
    private readonly XamlLoadWarnings warnings;

    internal FormFieldWarningVisitor(ZenbeMex.Document document, TextRunEmitter emitter, ScopedState state, XamlLoadWarnings warnings)
        : base(document, false, true, false, emitter, state)
    {
        this.warnings = warnings;
    }

    internal override void OnFieldSeparator(ZenbeMex.Fields.FieldSeparator fieldSeparator)
    {
    }

    internal override ZenbeMex.VisitorAction OnFormField(ZenbeMex.Fields.FormField formField)
    {
        warnings.RaiseWarning(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076680868));
        return ZenbeMex.VisitorAction.Continue;
    }
}
