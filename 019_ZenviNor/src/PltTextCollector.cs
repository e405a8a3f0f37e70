/*
 * Collects distinct, cleaned text from PLT character items into a list the caller supplies,
 * keeping first-seen order.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

sealed class PltTextCollector : PltPlotVisitor
{
    readonly List<string> texts;
    /// <summary>
    /// The caller's list is stored by reference, so additions show up in it directly.
    /// </summary>
    internal PltTextCollector(List<string> collected) { texts = collected; }
    internal override void Visit(PltPlotChars chars)
    {
        if (chars == null) return;
        string text = chars.GetText();
        text = TextHelpers2.RemoveMarkers(text);
        text = TextHelpers2.NormalizeText(text);
        // Trailing NUL padding is stripped after normalization, so padded and unpadded copies
        // count as one entry and pure padding is skipped.
        text = text.TrimEnd(new char[] { (char)0 });
        if (string.IsNullOrEmpty(text)) return;
        if (!texts.Contains(text)) texts.Add(text);
    }
}
