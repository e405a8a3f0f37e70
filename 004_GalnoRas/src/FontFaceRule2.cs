/*
 * Models an @font-face rule and writes it as CSS text. The rule carries a family name and two
 * lists, local font names and font resources, and their contents decide both validity and the src
 * declaration. Serialization writes the family, then src when IsValid() holds, then each further
 * descriptor that is set. options.bisp() adds line breaks, and the character from options.biso()
 * quotes every quoted value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

sealed class FontFaceRule2 : FontFace
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<FontResourceBase2> fontResources;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> localNames;

    internal FontFaceRule2()
    {
        fontResources = new List<FontResourceBase2>();
        localNames = new List<string>();
    }

    internal FontFaceRule2(string familyName) : this()
    {
        FamilyName(familyName);
    }

    internal List<FontResourceBase2> GetFontResources()
    {
        return fontResources;
    }

    internal List<string> GetLocalNames()
    {
        return localNames;
    }

    /// <summary>
    /// Valid only with a family name that is not white space and at least one local name or font
    /// resource. For example, family X with no resources and one local name is valid.
    /// </summary>
    public override bool IsValid()
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(FamilyName()))
        {
            return false;
        }
        if (!CollectionExtensions.IsNullOrEmpty<FontResourceBase2>(fontResources))
        {
            return true;
        }
        return !CollectionExtensions.IsNullOrEmpty<string>(localNames);
    }

    public override string __n8d0bb5cffad157a9be152011(FormatOptions options)
    {
        // The builder is rented from a pool, filled through the writer overload, and handed back
        // through Return, whose result is the string returned here.
        StringBuilder builder = StringBuilderPool2.Rent();
        using (StringWriter writer = new StringWriter(builder))
        {
            __n8d0bb5cffad157a9be152011(options, writer);
        }
        return StringBuilderPool2.Return(builder);
    }

    public override void __n8d0bb5cffad157a9be152011(FormatOptions options, TextWriter output)
    {
        output.Write(AtRuleName());
        output.Write(" { ");
        if (options.bisp())
        {
            output.WriteLine();
        }

        if (!TextDirectionHelper.IsWhiteSpaceOnly(FamilyName()))
        {
            string familyName = CssWriter.vqd(FamilyName(), options.biso());
            CssWriter.vqd("font-family", familyName, options, output);
        }

        // IsValid also checks the family name, so a rule whose family name is white space gets no
        // src declaration even when its lists have entries.
        if (IsValid())
        {
            if (options.bisp())
            {
                output.Write('\t');
            }
            output.Write("src");
            output.Write(": ");

            // Local names come first. With quote ", names A and B give local("A"), local("B"),
            // each escaped by EscapeQuoted.
            if (!CollectionExtensions.IsNullOrEmpty<string>(localNames))
            {
                for (int i = 0; i < localNames.Count; i++)
                {
                    output.Write("local(");
                    output.Write((char)options.biso());
                    output.Write(EscapeQuoted(localNames[i], (char)options.biso()));
                    output.Write((char)options.biso());
                    output.Write(')');
                    if (i < localNames.Count - 1)
                    {
                        output.Write(", ");
                    }
                }
            }

            if (!CollectionExtensions.IsNullOrEmpty<FontResourceBase2>(fontResources))
            {
                // The ", " joins the local group to the resource group only when both are present.
                // When bisp() is true, the resources start on a new line.
                if (!CollectionExtensions.IsNullOrEmpty<string>(localNames))
                {
                    output.Write(", ");
                    if (options.bisp())
                    {
                        output.WriteLine();
                    }
                }
                for (int i = 0; i < fontResources.Count; i++)
                {
                    WriteFontResource(fontResources[i], options, output);
                    if (i < fontResources.Count - 1)
                    {
                        output.Write(", ");
                    }
                }
            }

            output.Write("; ");
            if (options.bisp())
            {
                output.WriteLine();
            }
        }

        // The remaining descriptors are written only when set. Weight and style are written when
        // __nc036c173e6eb517407be87c5() is false, stretch and source when IsBusy() is false, and
        // the unicode range when it is not null.
        if (!Weight().__nc036c173e6eb517407be87c5())
        {
            Weight().__n8d0bb5cffad157a9be152011(options, output);
        }
        if (!Style().__nc036c173e6eb517407be87c5())
        {
            Style().__n8d0bb5cffad157a9be152011(options, output);
        }
        if (!Stretch().IsBusy())
        {
            string stretchName = Stretch().Progress().ceqh();
            CssWriter.vqd(stretchName, Stretch().Status(), false, options, output);
        }
        if (!Source().IsBusy())
        {
            string sourceName = Source().Progress().ceqh();
            CssWriter.vqd(sourceName, Source().Status(), false, options, output);
        }
        if (UnicodeRange() != null)
        {
            UnicodeRange().__n8d0bb5cffad157a9be152011(options, output);
        }
        output.Write("}");
    }

    /// <summary>
    /// Writes one resource as url(q...q) format(q...q), where q is the biso() character. The URL
    /// text comes from options.bisn() and the format from the file info type name. Null arguments
    /// throw before anything is written.
    /// </summary>
    private static void WriteFontResource(FontResourceBase2 fontResource, FormatOptions options, TextWriter output)
    {
        if (fontResource == null)
        {
            throw new ArgumentNullException("oneFontResource");
        }
        if (options == null)
        {
            throw new ArgumentNullException("serializationOptions");
        }
        if (output == null)
        {
            throw new ArgumentNullException("output");
        }
        output.Write("url(");
        output.Write((char)options.biso());
        string url = options.bisn().__nb8d03a45a9dc2c9844bddf4a(fontResource);
        output.Write(url);
        output.Write((char)options.biso());
        output.Write(")");
        output.Write(" format(");
        output.Write((char)options.biso());
        output.Write(fontResource.GetFileInfo().GetTypeName());
        output.Write((char)options.biso());
        output.Write(")");
    }

    /// <summary>
    /// Puts a backslash before each backslash or quote character. With quote ", the value a"b
    /// becomes a\"b. Null and empty input come back unchanged.
    /// </summary>
    private static string EscapeQuoted(string value, char quote)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            if (c == '\\' || c == quote)
            {
                sb.Append('\\');
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    internal delegate FontResourceBase2 FontResourceFactory(string source, IEnumerable<FontResourceBase2> resources);
}
