/// <summary>
/// Handles imported properties by reading a name from the token reader. "dibsection" stores the
/// next value on the ImportState. The four dib palette, preamble and bits names are accepted but
/// only add a MajorFormattingLoss warning for the property. Any other name returns false, so the
/// property counts as unhandled.
/// </summary>
internal sealed class FormattingLossHandler : ImportHandlerBase<ImportState>
{
    public FormattingLossHandler()
    {
    }

    protected override ImportState CreateContext()
    {
        return new ImportState();
    }

    protected override bool TryImport(ImportContext reader, ImportState component, string propName)
    {
        TokenReader3 bs = reader.GetTokenReader();
        string type = bs.ReadName();
        switch (type)
        {
            case "dibsection":
                component.SetDibSection(bs.ReadValue());
                return true;

            case "dib palette":
            case "dib preamble":
            case "dib full preamble":
            case "dib bits":
                // Cases that require a warning
                reader.AddWarning(ZenbeMex.WarningType.MajorFormattingLoss, false, propName);
                return true;
        }

        return false;
    }
}
