/*
 * Wraps a mail message for conversion to HTML in one of two forms: a message paired with a CSS
 * exporter, or an existing MainElement parsed from HTML. The constructors are private, so the
 * Create overloads are the only way to build one. The element-based Create first checks that a
 * mail header value can be resolved from the element and rejects the document otherwise. The
 * accessors return the stored values, and CssClasses builds its class list again on every call.
 */
using Aspose.Email;
using GalnoRas.Editor;
using GalnoRas.Editor.Options;
internal sealed class MailMessageDocument : WrapperBase<MainElement>
{
    private readonly MailMessage message;
    private readonly CssTextCollection exporter;
    private readonly MailMessageOutput outputMode;
    private MailMessageDocument(MailMessage message, CssTextCollection exporter, MailMessageOutput outputMode)
    {
        this.exporter = exporter;
        this.message = message;
        this.outputMode = outputMode;
    }
    private MailMessageDocument(MainElement element, MailMessage message, MailMessageOutput outputMode)
        : base(element)
    {
        this.message = message;
        this.outputMode = outputMode;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override CssClassList3 CssClasses()
    {
        // A new list is built on every call with the fixed layout classes.
        return new CssClassList3("mx-auto p-3 py-md-5", true);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override MailMessage Message()
    {
        return message;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssTextCollection Exporter()
    {
        return exporter;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override MailMessageOutput OutputMode()
    {
        return outputMode;
    }
    internal static MailMessageDocument Create(MailMessage message, CssTextCollection exporter, MailMessageOutput outputMode)
    {
        return new MailMessageDocument(message, exporter, outputMode);
    }
    internal static MailMessageDocument Create(MainElement element, MailMessage message, MailMessageOutput outputMode)
    {
        // A null or empty resolved header value marks the HTML as not produced from a mail
        // message, and this raises InvalidFormatException.
        if (!string.IsNullOrEmpty(MailHeaderKind.Instance.ResolveValue((ElementNode4)element)))
        {
            return new MailMessageDocument(element, message, outputMode);
        }
        throw new InvalidFormatException("You're trying to convert an invalid HTML document.");
    }
}
