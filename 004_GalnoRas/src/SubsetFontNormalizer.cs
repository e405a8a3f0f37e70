/*
 * Removes subset prefixes from a presentation's font names. Any name that matches uppercase
 * letters, a plus sign and a remainder is replaced with a font named by that remainder, so
 * "ABCDEF+Arial" becomes "Arial". The same presentation object is returned after the changes.
 */
using System.Threading;
using GalnoRas.Conversion.Options.Convert;
using System.Text.RegularExpressions;

internal sealed class SubsetFontNormalizer : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument presentation, QuavaLioptions quavaLioption, CancellationToken cancellationToken = default(CancellationToken))
    {
        Aspose.Slides.Presentation bufferPresantation = ((PresentationConverter6)presentation).brsy();
        foreach (Aspose.Slides.IFontData fontdata in bufferPresantation.FontsManager.GetFonts())
        {
            if (Regex.Match(fontdata.FontName, @"([A-Z]+)\+(.*)").Length > 0)
            {
                string fontName = Regex.Replace(fontdata.FontName, @"([A-Z]+)\+(.*)", @"${2}");
                bufferPresantation.FontsManager.ReplaceFont(fontdata, new Aspose.Slides.FontData(fontName));
            }
        }
        return presentation;
    }
}
