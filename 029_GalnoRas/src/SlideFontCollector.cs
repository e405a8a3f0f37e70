/*
 * SlideFontCollector gathers the distinct font names used by a slide's text. For every portion of
 * every paragraph in every text box found by SlideUtil, it takes the effective Latin font of the
 * portion and the effective bullet font of its paragraph. It maps each through the presentation's
 * font substitutions and adds both to an ordinal set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Util;

internal static class SlideFontCollector
{
    internal static void PreloadFonts(Presentation presentation, PropertyCollection properties)
    {
        // The font list returned here is not kept, and the properties argument is not read.
        presentation.FontsManager.GetFonts();
    }

    internal static string[] CollectSlideFonts(ISlide slide)
    {
        // Ordinal comparison keeps names that differ only by case as separate entries.
        var fontNames = new HashSet<string>(StringComparer.Ordinal);
        var substitutions = (FontSubstitutionInfo[])((IPresentationComponent)slide).Presentation.FontsManager.GetSubstitutions();
        var textFrames = SlideUtil.GetAllTextBoxes(slide);
        string latinFont = string.Empty;
        string bulletFont = string.Empty;
        foreach (var textFrame in textFrames)
        {
            foreach (var paragraph in (IEnumerable<IParagraph>)textFrame.Paragraphs)
            {
                foreach (var portion in (IEnumerable<IPortion>)paragraph.Portions)
                {
                    latinFont = ((IBasePortionFormatEffectiveData)portion.PortionFormat.GetEffective()).LatinFont.FontName;
                    // The bullet font is read per portion, so a paragraph with no portions
                    // contributes no bullet font.
                    bulletFont = paragraph.ParagraphFormat.GetEffective().Bullet.Font.FontName;
                    // Substitutions are applied in list order to the value updated so far. With
                    // A→B followed by B→C, a Latin font A ends as C.
                    foreach (FontSubstitutionInfo fontSubstitutionInfo in substitutions)
                    {
                        if (fontSubstitutionInfo.OriginalFontName == latinFont)
                        {
                            latinFont = fontSubstitutionInfo.SubstitutedFontName;
                        }

                        if (fontSubstitutionInfo.OriginalFontName == bulletFont)
                        {
                            bulletFont = fontSubstitutionInfo.SubstitutedFontName;
                        }
                    }

                    fontNames.Add(latinFont);
                    fontNames.Add(bulletFont);
                }
            }
        }

        // A HashSet promises no enumeration order, so the array order is not guaranteed.
        return fontNames.ToArray();
    }
}
