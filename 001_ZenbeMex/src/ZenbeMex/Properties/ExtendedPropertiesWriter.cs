/*
 * Writes the /docProps/app.xml extended-properties part. It takes a writer for that part from the
 * context, then emits each built-in property as a child element in a fixed order, mixing values
 * from the properties object with constant values such as ScaleCrop, SharedDoc and LinksUpToDate.
 * Heading pairs and part titles go through two helpers that write typed vector elements and are
 * omitted entirely when empty. AppVersion comes from the upper 16 bits of the stored version
 * number.
 */
using System;

namespace ZenbeMex.Properties;

/// <summary>
/// OOXML writer for standard OPC properties.
/// </summary>
internal static class ExtendedPropertiesWriter
{
    /// <summary>
    /// Outputs built-in document properties.
    /// </summary>
    internal static void Write(global::iUR context)
    {
        global::VCk writer = context.X("/docProps/app.xml", "application/vnd.openxmlformats-officedocument.extended-properties+xml", context.V().u());
        writer.e();
        global::ZenbeMex.Properties.BuiltInDocumentProperties builtInDocumentProperties = context.p().BuiltInDocumentProperties;
        writer.jpiFN("Template", builtInDocumentProperties.Template);
        writer.jpiFT("TotalTime", builtInDocumentProperties.TotalEditingTime);
        writer.jpiFT("Pages", builtInDocumentProperties.Pages);
        writer.jpiFT("Words", builtInDocumentProperties.Words);
        writer.jpiFT("Characters", builtInDocumentProperties.Characters);
        writer.jpiFe("DocSecurity", "0");
        writer.jpiFT("DocSecurity", (int)builtInDocumentProperties.Security);
        writer.jpiFT("Lines", builtInDocumentProperties.Lines);
        writer.jpiFT("Paragraphs", builtInDocumentProperties.Paragraphs);
        writer.jpiFe("ScaleCrop", "false");
        WriteHeadingPairs(writer, builtInDocumentProperties.HeadingPairs);
        WriteTitlesOfParts(writer, builtInDocumentProperties.TitlesOfParts);
        writer.jpiFN("Manager", builtInDocumentProperties.Manager);
        writer.jpiFe("Company", builtInDocumentProperties.Company);
        writer.jpiFe("LinksUpToDate", "false");
        writer.jpiFT("CharactersWithSpaces", builtInDocumentProperties.CharactersWithSpaces);
        writer.jpiFe("SharedDoc", "false");
        writer.jpiFN("HyperlinkBase", builtInDocumentProperties.HyperlinkBase);
        writer.jpiFe("HyperlinksChanged", "false");
        // The shift keeps only the major version in the upper 16 bits. For example, 0x000C0000
        // gives 12, so "14.0000" is written; 0x000F0000 gives 15, so the full value is formatted
        // instead.
        global::LUF majorVersion = (global::LUF)(builtInDocumentProperties.Version >> 16);
        writer.jpiFe("AppVersion", (int)majorVersion <= 12 ? "14.0000" : global::IUb.b(builtInDocumentProperties.Version));
        writer.jpiFm();
    }

    private static void WriteHeadingPairs(global::VCk writer, object[] headingPairs)
    {
        // An empty array produces no HeadingPairs element at all. A null array throws when Length
        // is read.
        if (headingPairs.Length == 0)
        {
            return;
        }
        writer.jpiFv("HeadingPairs");
        writer.jpiFv("vt:vector");
        // The size attribute must equal the number of variant children written below, which is one
        // per array entry.
        writer.Y("size", headingPairs.Length);
        writer.O("baseType", "variant");
        foreach (object obj in headingPairs)
        {
            writer.jpiFv("vt:variant");
            // Only string and int entries are allowed, written as vt:lpstr and vt:i4. Any other
            // type throws after the earlier elements have already been written.
            if (obj is string)
            {
                writer.jpiFe("vt:lpstr", (string)obj);
            }
            else if (obj is int)
            {
                writer.jpiFT("vt:i4", (int)obj);
            }
            else
            {
                throw new InvalidOperationException("Unknown value.");
            }
            writer.jpiFO();
        }
        // These two calls close vt:vector and then HeadingPairs, matching the two opening calls in
        // reverse order.
        writer.jpiFO();
        writer.jpiFO();
    }

    private static void WriteTitlesOfParts(global::VCk writer, string[] titlesOfParts)
    {
        // As with heading pairs, an empty array leaves out TitlesOfParts completely rather than
        // writing a zero-size vector.
        if (titlesOfParts.Length == 0)
        {
            return;
        }
        writer.jpiFv("TitlesOfParts");
        writer.jpiFv("vt:vector");
        writer.Y("size", titlesOfParts.Length);
        writer.O("baseType", "lpstr");
        foreach (string text in titlesOfParts)
        {
            writer.jpiFe("vt:lpstr", text);
        }
        writer.jpiFO();
        writer.jpiFO();
    }
}
