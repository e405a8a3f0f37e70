/*
 * Writes the document's settings part: it opens a part writer, writes the footer block, and adds
 * the package header and frameset only for full documents. It then writes the keywords, an
 * optional layout element, six flag elements and two values that are emitted only when they differ
 * from their defaults. The element order follows the order of the calls, and Finish closes the
 * part.
 */
using ZenbeMex;

internal static class SettingsWriter2 {
    internal static void WriteSettings(ChartContext3 context, bool includePackageData) {
        ZenbeMex.DocumentBase document = context.GetDocument();
        DocumentSettingsState settings = document.GetSettingsState();
        XmlWriter writer = context.CreatePartWriter(StringTable2.Lookup(-2076435981), StringTable2.Lookup(-2076435995), context.GetOptions().GetPrettyFormat());
        writer.WriteFooterBlock();
        // The non-short-circuit & evaluates both operands; the header is written only for a
        // Document node when includePackageData is true.
        if (document.NodeType == ZenbeMex.NodeType.Document & includePackageData) {
            PackageWriter.WriteHeader((ZenbeMex.Document)document, writer);
        }
        writer.WriteValueElement(StringTable2.Lookup(-2076436408), settings.KeywordsText);
        // The frameset is written for every Document node, whether or not package data was
        // requested.
        if (document.NodeType == ZenbeMex.NodeType.Document) {
            FramesetWriter.WriteFrameset((ZenbeMex.Document)document, writer, true, context.GetOptions().GetBaseUri());
        }
        if (settings.ExpandLayoutLines) {
            writer.WriteStartElement(StringTable2.Lookup(-2076436353));
            // The browser target attribute is added only when compliance is nonzero and a target
            // is set; otherwise the element is written empty.
            if (context.GetCompliance() != 0 && settings.BrowserTarget != 0) {
                writer.WriteAttribute(StringTable2.Lookup(-2076934990), SettingsValueMaps.FormatUwd(settings.BrowserTarget));
            }
            writer.WriteEndElement();
        }
        writer.WriteFlagElement(StringTable2.Lookup(-2076436380), settings.RelyOnVml);
        writer.WriteFlagElement(StringTable2.Lookup(-2076436342), settings.AllowPng);
        writer.WriteFlagElement(StringTable2.Lookup(-2076436295), settings.DoNotRelyOnCss);
        writer.WriteFlagElement(StringTable2.Lookup(-2076436318), settings.ShowFieldShading);
        writer.WriteFlagElement(StringTable2.Lookup(-2076436276), settings.ShowLineNumbers);
        writer.WriteFlagElement(StringTable2.Lookup(-2076436242), settings.ShowBookmarks);
        // A value of 96 is treated as the default and left out, so only other resolutions are
        // written.
        if (settings.PixelsPerInch != 96) {
            writer.WriteValueElement(StringTable2.Lookup(-2076435704), settings.PixelsPerInch);
        }
        // NumberingKind.Default is likewise left out; any other level is written in its mapped
        // text form.
        if (settings.CompatibilityLevel != NumberingKind.Default) {
            writer.WriteValueElement(StringTable2.Lookup(-2076435662), WordEnumMappings.FormatNumberingKind(settings.CompatibilityLevel));
        }
        writer.Finish();
    }
}
