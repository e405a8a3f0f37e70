/*
 * Gathers the distinct font names that a slide's text boxes use. For each text portion it takes
 * the effective Latin font and its paragraph's effective bullet font, then replaces each name
 * through the presentation's font substitutions.
 */
using Aspose.Slides;
using Aspose.Slides.Util;
using System;
using System.Collections.Generic;
using System.Linq;

internal static class SlideFontHelper
{
    internal static void LoadPresentationFonts(Presentation presentation, CssStyleSheet styleSheet)
    {
        IFontData[] fonts = presentation.FontsManager.GetFonts();
    }

    internal static string[] GetSlideFontNames(ISlide slide)
    {
        // An ordinal set collapses repeated names exactly, without case folding.
        var fonts = new HashSet<string>(StringComparer.Ordinal);
        // Substitutions are read once per slide and shared by every text frame.
        var substitutions = (FontSubstitutionInfo[])((IPresentationComponent)slide).Presentation.FontsManager.GetSubstitutions();
        foreach (var textFrame in SlideUtil.GetAllTextBoxes(slide))
        {
            FillFonts(fonts, substitutions, textFrame);
        }

        return fonts.ToArray();
    }

    private static void FillFonts(HashSet<string> fonts, FontSubstitutionInfo[] substitutions, ITextFrame textFrame)
    {
        foreach (var paragraph in textFrame.Paragraphs)
        {
            foreach (var portion in paragraph.Portions)
            {
                var fontName = portion.PortionFormat.GetEffective().LatinFont.FontName;
                // The bullet font belongs to the paragraph but is taken again for every portion;
                // the set drops the repeats.
                var bulletFontName = paragraph.ParagraphFormat.GetEffective().Bullet.Font.FontName;
                // Matches are applied in list order, and a replaced name can be matched again.
                // With A→B followed by B→C, A ends as C; with the order reversed, A ends as B.
                foreach (var substitution in substitutions)
                {
                    if (substitution.OriginalFontName == fontName)
                    {
                        fontName = substitution.SubstitutedFontName;
                    }

                    if (substitution.OriginalFontName == bulletFontName)
                    {
                        bulletFontName = substitution.SubstitutedFontName;
                    }
                }

                fonts.Add(fontName);
                fonts.Add(bulletFontName);
            }
        }
    }
}
