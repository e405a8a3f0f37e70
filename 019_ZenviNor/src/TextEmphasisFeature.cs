/*
 * Expands a text-emphasis shorthand into two longhand declarations. Its parts are sorted into a
 * style list and a remaining list; the remaining list is written first and the style list second,
 * both with the same importance.
 */
using System.Collections.Generic;

internal sealed class TextEmphasisFeature : PropertyWriterBase
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923510843);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.TextEmphasis;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override void ApplyBorder(
        StyleResolver resolver,
        IFileSink sink,
        IValueAccessor value,
        bool important)
    {
        // Style keywords are recognised through the text-emphasis-style reader's table, so that
        // property has to resolve to a NamedValueReader2.
        Registry2<CodedValue> styles = ((NamedValueReader2)resolver.GetProperty(CssProperty.TextEmphasisStyle)).GetLookupTable();

        List<IValueAccessor> styleParts = new List<IValueAccessor>();
        List<IValueAccessor> remainingParts = new List<IValueAccessor>();

        foreach (IValueAccessor part in ChildCollector.Collect(value))
        {
            short kind = part.GetShortValue();
            switch (kind)
            {
                // Kind 12 parts go to both lists. Kind 35 keywords are lowercased and placed by
                // table membership, kind 36 parts go to styles, and any other kind throws.
                case 12:
                    styleParts.Add(part);
                    remainingParts.Add(part);
                    break;
                case 35:
                    string text = part.GetDescription().ToLowerInvariant();

                    if (styles.Contains(text))
                        styleParts.Add(part);
                    else
                        remainingParts.Add(part);

                    break;
                case 36:
                    styleParts.Add(part);
                    break;
                default:
                    throw FromShort(part.GetShortValue());
            }
        }

        this.ApplyBorder(sink, ResourceStrings2.GetString(-923511284), remainingParts, important);
        this.ApplyBorder(sink, ResourceStrings2.GetString(-923510831), styleParts, important);
    }
}
