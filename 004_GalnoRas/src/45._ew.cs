/*
 * Represents a CSS @font-face rule made of a family name, local font names and font resources. The
 * rule is valid only when it has a family name and at least one of those sources. WriteCss emits
 * the rule name, font-family, a combined src list, and then any non-empty source, descriptor, src,
 * format and unicode-range parts. ToCssString runs WriteCss into a pooled StringBuilder. The
 * IsPreserved option adds line breaks and tabs to the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Editor.HtmlCss.Resources.Fonts;

internal sealed class CssFontFace : FontFaceDefinition {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<FontResourceBase> fontResources;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<string> localNames;
    internal CssFontFace() {
        fontResources = new List<FontResourceBase>();
        localNames = new List<string>();
    }
    internal CssFontFace(string familyName) : this() {
        SetFamilyName(familyName);
    }
    internal List<FontResourceBase> GetFontResources() {
        return fontResources;
    }
    internal List<string> GetLocalNames() {
        return localNames;
    }
    /// <summary>
    /// A family name alone is not enough. For example, "Foo" with no resources and no local names
    /// is invalid, while "Foo" with one local name is valid.
    /// </summary>
    public override bool IsValid() {
        if (TextDirectionAlt.IsNullOrEmpty(GetFamilyName())) {
            return false;
        }
        if (!SequenceUtilities.IsNullOrEmpty<FontResourceBase>(fontResources)) {
            return true;
        }
        return !SequenceUtilities.IsNullOrEmpty<string>(localNames);
    }
    public override string ToCssString(IStringAttributes options) {
        // The builder comes from a pool and goes back through GetStringAndRelease after the writer
        // is disposed.
        StringBuilder builder = StringBuilderPool.Acquire();
        using (StringWriter writer = new StringWriter(builder)) {
            WriteCss(options, writer);
        }
        return StringBuilderPool.GetStringAndRelease(builder);
    }
    public override void WriteCss(IStringAttributes options, TextWriter output) {
        output.Write(GetRuleName());
        output.Write(" { ");
        if (options.GetIsPreserved()) {
            output.WriteLine();
        }
        if (!TextDirectionAlt.IsNullOrEmpty(GetFamilyName())) {
            // The family name is quoted with the options' closing quote character before the
            // declaration is written.
            string familyName = HtmlSerializer.Enquote(GetFamilyName(), options.GetClosingQuote());
            HtmlSerializer.WriteCssDeclaration("font-family", familyName, options, output);
        }
        // src is written only for a valid rule. Without a family name it is skipped even when
        // sources exist.
        if (IsValid()) {
            if (options.GetIsPreserved()) {
                output.Write('\t');
            }
            output.Write("src");
            output.Write(": ");
            if (!SequenceUtilities.IsNullOrEmpty<string>(localNames)) {
                // All names but the last get a trailing ", ", and the last is written alone. For
                // example, names A and B with quote " give local("A"), local("B").
                for (int i = 0; i < localNames.Count - 1; i++) {
                    output.Write("local(");
                    output.Write((char)options.GetClosingQuote());
                    output.Write(localNames[i]);
                    output.Write((char)options.GetClosingQuote());
                    output.Write(')');
                    output.Write(", ");
                }
                string lastName = localNames[localNames.Count - 1];
                output.Write("local(");
                output.Write((char)options.GetClosingQuote());
                output.Write(lastName);
                output.Write((char)options.GetClosingQuote());
                output.Write(')');
            }
            if (!SequenceUtilities.IsNullOrEmpty<FontResourceBase>(fontResources)) {
                // The separator between local names and resources is written only when both lists
                // have entries.
                if (!SequenceUtilities.IsNullOrEmpty<string>(localNames)) {
                    output.Write(", ");
                    if (options.GetIsPreserved()) {
                        output.WriteLine();
                    }
                }
                for (int i = 0; i < fontResources.Count - 1; i++) {
                    WriteFontResource(fontResources[i], options, output);
                    output.Write(", ");
                }
                WriteFontResource(fontResources[fontResources.Count - 1], options, output);
            }
            output.Write("; ");
            if (options.GetIsPreserved()) {
                output.WriteLine();
            }
        }
        // Each remaining part is written only when it is non-empty. Unicode ranges are checked for
        // null instead.
        if (!GetFontSource().IsEmpty()) {
            GetFontSource().WriteCss(options, output);
        }
        if (!GetFontDescriptor().IsEmpty()) {
            GetFontDescriptor().WriteCss(options, output);
        }
        if (!GetFontSrc().IsEmpty()) {
            GetFontSrc().WriteCss(options, output);
        }
        if (!GetFontFormat().IsEmpty()) {
            GetFontFormat().WriteCss(options, output);
        }
        if (GetUnicodeRanges() != null) {
            GetUnicodeRanges().WriteCss(options, output);
        }
        output.Write("}");
    }
    /// <summary>
    /// Writes url(...) format(...) for one resource. If GetIsItalic is set, the url is a data URL
    /// of the MIME code plus base64 text content. Otherwise it is the GetColor value, when
    /// non-empty, followed by the file name. Null arguments throw.
    /// </summary>
    private static void WriteFontResource(FontResourceBase oneFontResource, IStringAttributes serializationOptions, TextWriter output) {
        if (oneFontResource == null) {
            throw new ArgumentNullException("oneFontResource");
        }
        if (serializationOptions == null) {
            throw new ArgumentNullException("serializationOptions");
        }
        if (output == null) {
            throw new ArgumentNullException("output");
        }
        output.Write("url(");
        output.Write((char)serializationOptions.GetClosingQuote());
        if (serializationOptions.GetIsItalic()) {
            output.Write("data:");
            output.Write(oneFontResource.Type.MimeCode);
            output.Write(";base64,");
            output.Write(oneFontResource.TextContent);
        } else {
            string prefix = TextDirectionAlt.IsNullOrEmpty(serializationOptions.GetColor()) ? string.Empty : serializationOptions.GetColor();
            output.Write(prefix);
            output.Write(oneFontResource.FilenameWithExtension);
        }
        output.Write((char)serializationOptions.GetClosingQuote());
        output.Write(")");
        output.Write(" format(");
        output.Write((char)serializationOptions.GetClosingQuote());
        output.Write(oneFontResource.Type.CssName);
        output.Write((char)serializationOptions.GetClosingQuote());
        output.Write(")");
    }
    /// <summary>
    /// Takes a name and candidate resources and returns one resource.
    /// </summary>
    internal delegate FontResourceBase FontResourceFactory(string name, IEnumerable<FontResourceBase> resources);
}
