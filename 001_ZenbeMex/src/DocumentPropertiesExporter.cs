/*
 * Writes a document's built-in properties, then its custom properties, to a jp writer. Each group,
 * and each custom property, is bracketed by a jpiFv call given a name and a matching jpiFO call.
 * When fixText is true, text values go through FixText's fixed replacement before they are
 * written. Custom properties are filtered by IsExportable and given names from MakeElementName.
 * WriteOptionalSettings is a separate helper that sends up to two settings values to a kUR target.
 */
using System;
using ZenbeMex;
using ZenbeMex.Properties;

internal static class DocumentPropertiesExporter
{
    internal static void Export(Document document, jp writer, bool fixText)
    {
        DocumentPropertiesExporter.WriteBuiltInProperties(document.BuiltInDocumentProperties, writer, fixText);
        // Built-in properties are always written first; the custom group follows and may be
        // omitted entirely.
        WriteCustomProperties(document.CustomDocumentProperties, writer, fixText);
    }

    private static void WriteBuiltInProperties(BuiltInDocumentProperties properties, jp writer, bool fixText)
    {
        writer.jpiFv(YFP.O(-746521860));
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521897), properties.Title, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521915), properties.Subject, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521931), properties.Author, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521948), properties.Keywords, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521963), properties.Comments, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521983), properties.LastSavedBy, fixText);
        writer.jpiFT(YFP.O(-746521988),  properties.RevisionNumber);
        writer.jpiFT(YFP.O(-746522003),  properties.TotalEditingTime);
        writer.jpiFM(YFP.O(-746522017),    properties.LastPrinted);
        writer.jpiFM(YFP.O(-746522037),    properties.CreatedTime);
        writer.jpiFM(YFP.O(-746522053),    properties.LastSavedTime);
        writer.jpiFT(YFP.O(-746522091),         properties.Pages);
        writer.jpiFT(YFP.O(-746522085),         properties.Words);
        writer.jpiFT(YFP.O(-746522103),    properties.Characters);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521628),    properties.Category, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521643),      properties.Manager, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521659),      properties.Company, fixText);
        DocumentPropertiesExporter.WriteText(writer, YFP.O(-746521675), properties.HyperlinkBase, fixText);
        // The Bytes value is written only when B() on this property is null and its integer value
        // is positive; otherwise the entry is skipped, not written as zero.
        DocumentProperty bytesProperty = properties[YFP.O(-746352755)];
        if (bytesProperty.B() == null && bytesProperty.ToInt() > 0)
            writer.jpiFT(YFP.O(-746521693), properties.Bytes);
        writer.jpiFT(YFP.O(-746521711),       properties.Lines);
        writer.jpiFT(YFP.O(-746521721),  properties.Paragraphs);
        writer.jpiFT(YFP.O(-746521742), properties.CharactersWithSpaces);
        // Version is converted through IUb.b before writing, unlike the other numeric properties,
        // which are passed directly.
        writer.jpiFe(YFP.O(-746521769),        IUb.b(properties.Version));
        writer.jpiFO();
    }

    private static void WriteText(jp writer, string name, string value, bool fixText)
    {
        writer.jpiFN(name, DocumentPropertiesExporter.FixText(value, fixText));
    }

    private static string FixText(string value, bool fixText)
    {
        // With fixText false the value is returned as is, null included; with fixText true,
        // Replace is called on it, so a null value throws NullReferenceException.
        if (!fixText)
            return value;
        return value.Replace(YFP.O(-745677606), YFP.O(-745974504));
    }

    private static void WriteCustomProperties(CustomDocumentProperties properties, jp writer, bool fixText)
    {
        // Checking first means an empty group is never opened; the collection is then enumerated a
        // second time below.
        if (!HasExportableProperties(properties))
            return;
        writer.jpiFv(YFP.O(-746521785));
        foreach (DocumentProperty property in properties)
            if (IsExportable(property))
                WriteCustomProperty(property, writer, fixText);
        writer.jpiFO();
    }

    private static void WriteCustomProperty(DocumentProperty property, jp writer, bool fixText)
    {
        // Each property gets its own bracketed section, named after its sanitized property name.
        writer.jpiFv(MakeElementName(property.Name));
        switch (property.Type)
        {
            case PropertyType.Boolean:
                writer.jpiFY(YFP.O(-746521824), YFP.O(-745882383));
                writer.jpiFb(property.ToBool() ? YFP.O(-745844349) : YFP.O(-745829799));
                break;
            case PropertyType.Number:
                writer.jpiFY(YFP.O(-746521824), YFP.O(-745938243));
                // The extra attribute from n() is written only when MN.t accepts it; the same
                // check repeats for Double and String but not for Boolean or DateTime.
                if (MN.t(property.n()))
                    writer.jpiFY(YFP.O(-745916319), property.n());
                writer.jpiFb(property.ToString());
                break;
            case PropertyType.Double:
                writer.jpiFY(YFP.O(-746521824), YFP.O(-745938243));
                if (MN.t(property.n()))
                    writer.jpiFY(YFP.O(-745916319), property.n());
                // Doubles are formatted through bu.A3, whereas Number values use the property's
                // own ToString.
                writer.jpiFb(bu.A3(property.ToDouble()));
                break;
            case PropertyType.String:
                writer.jpiFY(YFP.O(-746521824), YFP.O(-745938322));
                if (MN.t(property.n()))
                    writer.jpiFY(YFP.O(-745916319), property.n());
                writer.jpiFb(DocumentPropertiesExporter.FixText(property.ToString(), fixText));
                break;
            case PropertyType.DateTime:
                writer.jpiFY(YFP.O(-746521824), YFP.O(-746521836));
                writer.jpiFb(bu.e(property.ToDateTime()));
                break;
            default:
                // The properties passed here come through IsExportable, whose IsSupportedType
                // accepts exactly the five cases above, so this throw fires only for callers that
                // skip that filter.
                throw new InvalidOperationException(YFP.O(-746452568));
        }
        writer.jpiFO();
    }

    // ── Name sanitization ─────────────────────────────────────────────────

    private static string MakeElementName(string name)
    {
        // The builder starts with a fixed prefix, so every result begins with it and an empty name
        // yields only the prefix.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(YFP.O(-746521850));
        for (int index = 0; index < name.Length; index++)
        {
            char ch = name[index];
            // Example: name "1a b" gives prefix, escape for '1' (digits are not allowed first),
            // 'a', escape for the space, 'b'.
            if (DocumentPropertiesExporter.IsNameChar(ch, index == 0))
                builder.Append(ch);
            else
            {
                builder.Append(YFP.O(-746521841));
                builder.Append(bu.Q(ch));
                // The trailing underscore closes each escape sequence so it is delimited from the
                // characters that follow.
                builder.Append('_');
            }
        }
        return builder.ToString();
    }

    private static bool IsNameChar(char ch, bool isFirst)
    {
        // char.IsLetter accepts any Unicode letter, not just ASCII.
        if (char.IsLetter(ch) || ch == '_')
            return true;
        // Digits, '-' and '.' are accepted only after the first position.
        if (!isFirst)
            if (char.IsDigit(ch) || ch == '-' || ch == '.')
                return true;
        return false;
    }

    internal static bool HasExportableProperties(CustomDocumentProperties properties)
    {
        foreach (DocumentProperty property in properties)
            if (IsExportable(property))
                return true;
        return false;
    }

    internal static bool IsExportable(DocumentProperty property)
    {
        // An ordinal, case-sensitive prefix match; matching names are excluded whatever their
        // type.
        if (property.Name.StartsWith(YFP.O(-746522384), System.StringComparison.Ordinal))
            return false;
        return DocumentPropertiesExporter.IsSupportedType(property.Type);
    }

    private static bool IsSupportedType(PropertyType type)
    {
        switch (type)
        {
            case PropertyType.Boolean:
            case PropertyType.Number:
            case PropertyType.Double:
            case PropertyType.String:
            case PropertyType.DateTime:
                return true;
            default:
                return false;
        }
    }

    // ── Helpers ───────────────────────────────────────────────────────────

    internal static void WriteOptionalSettings(ACb settings, kUR target, string name)
    {
        // n3 and B3 are checked and written independently, so zero, one or both calls to target.p
        // can happen; each array carries name as its second entry and the setting as its fourth.
        if (MN.t(settings.n3))
            target.p(YFP.O(-746522396), new object[]
            {
                YFP.O(-746522402),
                name,
                YFP.O(-746447120),
                settings.n3
            });
        if (MN.t(settings.B3))
            target.p(YFP.O(-746522429), new object[]
            {
                YFP.O(-746522402),
                name,
                YFP.O(-746447120),
                settings.B3
            });
    }
}
