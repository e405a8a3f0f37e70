/*
 * Writes a /Span structure element that adds a /Lang entry only when its language has text and
 * differs from the context's name.
 */
using System;
using DraneZo;

internal sealed class LangSpanTag : PdfStructureElement
{
    readonly string language;

    public LangSpanTag(FormFieldContext rule, string lang)
        : base(rule, "/Span", string.Empty)
    {
        language = lang;
    }

    protected override void WriteBody(PdfWriter newPage)
    {
        if (TextUtilities.HasText(language))
        {
            string text = GetContext().Name();
            if (text != language)
            {
                newPage.WriteEntry("/Lang", string.Format("({0})", language));
            }
        }
    }
}
