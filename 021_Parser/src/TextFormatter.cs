/*
 * Renders a chain of text runs into one tagged string. An optional outer tag taken from the
 * settings wraps the output. Each run gets opening tags for bold, italic and a key, then its
 * escaped text, then the matching closing tags. Runs are followed through GetNext until null, and
 * each run closes its own tags, so no tag spans two runs.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Writes text runs as tagged markup
/// </summary>
internal sealed class TextFormatter : TextFormatterBase
{
    protected override string ExtractCore(TextRun firstRun, ParserSettings2 settings)
    {
        var builder = new StringBuilder();
        var outerTag = AppendOpeningTag(builder, settings);
        // A stack makes tags close in reverse order: a bold, italic run with a key opens bold,
        // italic, key and closes key, italic, bold.
        var closingTags = new Stack<string>();
        for (var run = firstRun; run != null; run = run.GetNext())
        {
            closingTags.Clear();
            if (run.GetFormat().IsBold())
            {
                closingTags.Push(ResourceStrings.GetString(844072981));
                builder.Append(ResourceStrings.GetString(844072989));
            }

            if (run.GetFormat().IsItalic())
            {
                closingTags.Push(ResourceStrings.GetString(844072967));
                builder.Append(ResourceStrings.GetString(844072975));
            }

            if (run.HasKey())
            {
                closingTags.Push(ResourceStrings.GetString(844076614));
                // The run's key value is formatted into its opening tag.
                builder.AppendFormat(ResourceStrings.GetString(844073009), run.GetKey());
            }

            builder.Append(Escape(run.GetText()));
            while (closingTags.Count > 0)
            {
                AppendClosingTag(builder, closingTags.Pop());
            }
        }

        // outerTag is empty when settings.IsActive() is true, and AppendClosingTag then writes
        // nothing.
        AppendClosingTag(builder, outerTag);
        return builder.ToString();
    }

    private static string MapFormat(string name)
    {
        // Null is treated as empty and the name is upper-cased with invariant rules, so matching
        // ignores case. Any name that matches none of the six returns empty, and AppendOpeningTag
        // then falls back to a default tag.
        var key = (name ?? string.Empty).ToUpperInvariant();
        if (key == ResourceStrings.GetString(844075157))
        {
            return ResourceStrings.GetString(844077186);
        }

        if (key == ResourceStrings.GetString(844075164))
        {
            return ResourceStrings.GetString(844077237);
        }

        if (key == ResourceStrings.GetString(844075143))
        {
            return ResourceStrings.GetString(844077244);
        }

        if (key == ResourceStrings.GetString(844075150))
        {
            return ResourceStrings.GetString(844077223);
        }

        if (key == ResourceStrings.GetString(844075185))
        {
            return ResourceStrings.GetString(844077230);
        }

        if (key == ResourceStrings.GetString(844075192))
        {
            return ResourceStrings.GetString(844078929);
        }

        return string.Empty;
    }

    private static string Escape(string text)
    {
        if (text == null)
        {
            return string.Empty;
        }

        // Replacements run one after another on the result so far, so later ones also see text
        // produced by earlier ones and changing the order can change the output. The last two map
        // different inputs to the same output.
        return text
            .Replace(ResourceStrings.GetString(844094021), ResourceStrings.GetString(844072536))
            .Replace(ResourceStrings.GetString(844072550), ResourceStrings.GetString(844072459))
            .Replace(ResourceStrings.GetString(844072472), ResourceStrings.GetString(844072508))
            .Replace(ResourceStrings.GetString(844098922), ResourceStrings.GetString(844072481))
            .Replace(ResourceStrings.GetString(844091720), ResourceStrings.GetString(844073004))
            .Replace(ResourceStrings.GetString(844073168), ResourceStrings.GetString(844073179))
            .Replace(ResourceStrings.GetString(844089087), ResourceStrings.GetString(844073179));
    }

    private static void AppendClosingTag(StringBuilder builder, string tag)
    {
        if (string.IsNullOrEmpty(tag))
        {
            return;
        }

        builder.AppendFormat(ResourceStrings.GetString(844072886), tag);
    }

    /// <summary>
    /// Returns the tag it wrote so ExtractCore can close it at the end; when IsActive is true it
    /// writes nothing and returns empty.
    /// </summary>
    private static string AppendOpeningTag(StringBuilder builder, ParserSettings2 settings)
    {
        if (settings.IsActive())
        {
            return string.Empty;
        }

        var tag = MapFormat(settings.GetLabel());
        if (string.IsNullOrEmpty(tag))
        {
            tag = ResourceStrings.GetString(844075222);
        }

        builder.AppendFormat(ResourceStrings.GetString(844072869), tag);
        return tag;
    }
}
