/*
 * Picks a replacement font for a missing one using the load options. The first configured
 * substitute that the context accepts wins if the font repository can find its font. Otherwise the
 * default font name is looked up, and with no default font the substitution is declined. Any
 * exception along the way is swallowed and reported as no substitution.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DraneZo.Text;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class PdfFontSubstitutor : CustomFontSubstitutionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PdfLoadOptions loadOptions;

    public PdfFontSubstitutor(PdfLoadOptions loadOptions)
    {
        this.loadOptions = loadOptions;
    }

    public override bool TrySubstitute(OriginalFontSpecification originalFontSpecification, out Font substitutionFont)
    {
        // The context carries the requested specification, so its Matches method can serve as the
        // predicate for FirstOrDefault.
        var context = new SubstitutionContext();
        context.Specification = originalFontSpecification;

        try
        {
            IList<FontSubstitute> substitutes = loadOptions.FontSubstitutes;
            FontSubstitute substitute = substitutes == null ? null : substitutes.FirstOrDefault(context.Matches);

            // A matching substitute whose font the repository cannot find falls through to the
            // default font instead of ending the search.
            if (substitute != null)
            {
                Font font = FontRepository.FindFont(substitute.SubstituteFontName);
                if (font != null)
                {
                    substitutionFont = font;
                    return true;
                }
            }

            if (string.IsNullOrEmpty(loadOptions.DefaultFont))
            {
                substitutionFont = null;
                return false;
            }

            substitutionFont = FontRepository.FindFont(loadOptions.DefaultFont);
            return true;
        }
        catch
        {
            substitutionFont = null;
            return false;
        }
    }

    private sealed partial class SubstitutionContext
    {
        public OriginalFontSpecification Specification;
    }
}
