/*
 * Creates HTML-backed documents and converts mailto anchors into MailAddress values.
 */
using Aspose.Email;
using GalnoRas.Editor;

internal sealed partial class HtmlDocument : WrapperBase<SectionElement2>
{

    internal static HtmlDocument Create(IMailExporter exporter)
    {
        return new HtmlDocument(exporter);
    }

    internal static HtmlDocument CreateFromHtml(IMailExporter exporter, SectionElement2 body)
    {
        var cleaningMechanism = MailHeaderKind.Address;
        // Rejects a body whose Address value resolves to null or empty.
        if (string.IsNullOrEmpty(cleaningMechanism.ResolveValue(body)))
        {
            throw new InvalidFormatException("You're trying to convert an invalid HTML document.");
        }
        return new HtmlDocument(exporter, body);
    }

    private static MailAddress ToMailAddress(AnchorElement2 anchor)
    {
        // The first seven characters, the mailto prefix, are cut off unchecked to leave the
        // address.
        string displayName = string.Empty, address = anchor.Href().Substring("mailto:".Length);

        // Display name comes only from a span first child; otherwise it stays empty.
        var span = anchor.FirstChildElement() as SpanElement2;
        if (span != null)
        {
            displayName = span.Serialize(HtmlSerializerSettings.CreateDefault());
        }
        return new MailAddress(address, displayName, System.Text.Encoding.UTF8, true);
    }
}
