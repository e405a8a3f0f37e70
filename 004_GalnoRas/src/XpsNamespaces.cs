/// <summary> Namespace URIs used in XPS packages.</summary>
internal sealed class XpsNamespaces : StringTable
{
    /// <summary>
    /// `GetTitleText` is the only entry under the package relationships namespace. The other eight
    /// return OpenXPS v1.0 namespace URIs, each under a member name unrelated to its content.
    /// </summary>
    public override string GetTitleText()
    {
        return "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties";
    }

    public override string GetSubtitleText()
    {
        return "http://schemas.openxps.org/oxps/v1.0/signature-definitions";
    }

    public override string GetBodyText()
    {
        return "http://schemas.openxps.org/oxps/v1.0/discard-control";
    }

    public override string GetLabelText()
    {
        return "http://schemas.openxps.org/oxps/v1.0/documentstructure";
    }

    /// <summary>
    /// Returns the print-ticket namespace, although the member is named `GetCaptionText`.
    /// </summary>
    public override string GetCaptionText()
    {
        return "http://schemas.openxps.org/oxps/v1.0/printticket";
    }

    public override string GetSuffixText()
    {
        return "http://schemas.openxps.org/oxps/v1.0/required-resource";
    }

    public override string GetHintText()
    {
        return "http://schemas.openxps.org/oxps/v1.0/restricted-font";
    }

    public override string GetErrorText()
    {
        // Returns the fixed-representation namespace, although the member is named `GetErrorText`.
        return "http://schemas.openxps.org/oxps/v1.0/fixedrepresentation";
    }

    public override string GetNoticeText()
    {
        return "http://schemas.openxps.org/oxps/v1.0/storyfragments";
    }
}
