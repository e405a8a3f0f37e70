/// <summary>
/// Sends warnings to an optional callback and maps load and save formats to the source reported
/// with a warning. The narrower helpers fix the warning type, the source or both, then pass down to
/// WarnFormatted, which builds the WarningInfo. With a null callback nothing is built or sent.
/// </summary>
internal static class WarningReporter2 {
    /// <summary>
    /// Takes a ready description and never formats it, so braces in it are kept as they are.
    /// </summary>
    internal static void Warn(ZenbeMex.IWarningCallback callback, ZenbeMex.WarningType type, ZenbeMex.WarningSource source, string description) {
        if (callback != null) {
            callback.Warning(new ZenbeMex.WarningInfo(type, source, description));
        }
    }
    /// <summary>
    /// string.Format runs only when a callback exists. With no callback there is no formatting
    /// cost, and a malformed format string raises no FormatException.
    /// </summary>
    internal static void WarnFormatted(ZenbeMex.IWarningCallback callback, ZenbeMex.WarningType type, ZenbeMex.WarningSource source, string format, object[] args) {
        if (callback != null) {
            callback.Warning(new ZenbeMex.WarningInfo(type, source, string.Format(format, args)));
        }
    }
    internal static void WarnUnexpectedContent(ZenbeMex.IWarningCallback callback, ZenbeMex.WarningSource source, string format, object[] args) {
        WarnFormatted(callback, ZenbeMex.WarningType.UnexpectedContent, source, format, args);
    }
    /// <summary>
    /// Chains through WarnUnexpectedContent to WarnFormatted with type UnexpectedContent and source
    /// Unknown.
    /// </summary>
    internal static void WarnUnknownSource(ZenbeMex.IWarningCallback callback, string format, object[] args) {
        WarnUnexpectedContent(callback, ZenbeMex.WarningSource.Unknown, format, args);
    }
    internal static void WarnDataLoss(ZenbeMex.IWarningCallback callback, ZenbeMex.WarningSource source, string format, object[] args) {
        WarnFormatted(callback, ZenbeMex.WarningType.DataLoss, source, format, args);
    }
    /// <summary>
    /// Follows the same pattern for data loss, with type DataLoss and source Unknown.
    /// </summary>
    internal static void WarnDataLossUnknownSource(ZenbeMex.IWarningCallback callback, string format, object[] args) {
        WarnDataLoss(callback, ZenbeMex.WarningSource.Unknown, format, args);
    }
    internal static ZenbeMex.WarningSource SourceFromLoadFormat(ZenbeMex.LoadFormat format) {
        // All eight Docx-family formats, the four FlatOpc variants among them, report as Docx, and
        // Html and Mhtml share Html. A LoadFormat value with no case here reports as Unknown until
        // a case is written for it.
        switch (format) {
        case ZenbeMex.LoadFormat.Docx:
        case ZenbeMex.LoadFormat.Docm:
        case ZenbeMex.LoadFormat.Dotx:
        case ZenbeMex.LoadFormat.Dotm:
        case ZenbeMex.LoadFormat.FlatOpc:
        case ZenbeMex.LoadFormat.FlatOpcMacroEnabled:
        case ZenbeMex.LoadFormat.FlatOpcTemplate:
        case ZenbeMex.LoadFormat.FlatOpcTemplateMacroEnabled:
            return ZenbeMex.WarningSource.Docx;
        case ZenbeMex.LoadFormat.Rtf:
            return ZenbeMex.WarningSource.Rtf;
        case ZenbeMex.LoadFormat.WordML:
            return ZenbeMex.WarningSource.WordML;
        case ZenbeMex.LoadFormat.Odt:
            return ZenbeMex.WarningSource.Odt;
        case ZenbeMex.LoadFormat.Doc:
            return ZenbeMex.WarningSource.Doc;
        case ZenbeMex.LoadFormat.Text:
            return ZenbeMex.WarningSource.Text;
        case ZenbeMex.LoadFormat.Pdf:
            return ZenbeMex.WarningSource.Pdf;
        case ZenbeMex.LoadFormat.Markdown:
            return ZenbeMex.WarningSource.Markdown;
        case ZenbeMex.LoadFormat.Html:
        case ZenbeMex.LoadFormat.Mhtml:
            return ZenbeMex.WarningSource.Html;
        case ZenbeMex.LoadFormat.Chm:
            return ZenbeMex.WarningSource.Chm;
        default:
            return ZenbeMex.WarningSource.Unknown;
        }
    }
    internal static ZenbeMex.WarningSource SourceFromSaveFormat(ZenbeMex.SaveFormat format) {
        // Mirrors the load mapping and adds save-side groups: Ott joins Odt, the three Xaml
        // formats report as Xaml, and Xps and OpenXps report as Xps. There is no Chm case here.
        // For example, SaveFormat.XamlFlowPack gives WarningSource.Xaml.
        switch (format) {
        case ZenbeMex.SaveFormat.Docx:
        case ZenbeMex.SaveFormat.Docm:
        case ZenbeMex.SaveFormat.Dotx:
        case ZenbeMex.SaveFormat.Dotm:
        case ZenbeMex.SaveFormat.FlatOpc:
        case ZenbeMex.SaveFormat.FlatOpcMacroEnabled:
        case ZenbeMex.SaveFormat.FlatOpcTemplate:
        case ZenbeMex.SaveFormat.FlatOpcTemplateMacroEnabled:
            return ZenbeMex.WarningSource.Docx;
        case ZenbeMex.SaveFormat.Rtf:
            return ZenbeMex.WarningSource.Rtf;
        case ZenbeMex.SaveFormat.WordML:
            return ZenbeMex.WarningSource.WordML;
        case ZenbeMex.SaveFormat.Odt:
        case ZenbeMex.SaveFormat.Ott:
            return ZenbeMex.WarningSource.Odt;
        case ZenbeMex.SaveFormat.Doc:
            return ZenbeMex.WarningSource.Doc;
        case ZenbeMex.SaveFormat.Text:
            return ZenbeMex.WarningSource.Text;
        case ZenbeMex.SaveFormat.Pdf:
            return ZenbeMex.WarningSource.Pdf;
        case ZenbeMex.SaveFormat.Markdown:
            return ZenbeMex.WarningSource.Markdown;
        case ZenbeMex.SaveFormat.Html:
        case ZenbeMex.SaveFormat.Mhtml:
            return ZenbeMex.WarningSource.Html;
        case ZenbeMex.SaveFormat.XamlFixed:
        case ZenbeMex.SaveFormat.XamlFlow:
        case ZenbeMex.SaveFormat.XamlFlowPack:
            return ZenbeMex.WarningSource.Xaml;
        case ZenbeMex.SaveFormat.Xps:
        case ZenbeMex.SaveFormat.OpenXps:
            return ZenbeMex.WarningSource.Xps;
        default:
            return ZenbeMex.WarningSource.Unknown;
        }
    }
}
