/*
 * Writes text from presentation paragraph and portion collections into an HTML element and a CSS
 * stylesheet. Both methods reject null inputs with ArgumentNullException before any work is done.
 * WriteParagraphs routes each paragraph by its effective bullet type, either to
 * ParagraphFormatConverter.wkt or to BulletStyler.bryo. BulletStyler.bryo receives the shared
 * enumerator itself. WritePortions first asks TextEncodingKind.bocp whether the collection is
 * written at all. It then sends each portion to bocq or bocp depending on whether the portion
 * carries a click hyperlink.
 */
using System.Collections.Generic;
using System.Linq;

internal static class HtmlTextExporter
{
    internal static void WriteParagraphs(Aspose.Slides.IParagraphCollection paragraphs, ParentElement basementElement, CssStyleSheet outputStylesheet)
    {
        // Check the paragraph collection
        if (ValueValidator.IsNull(paragraphs))
        {
            throw new System.ArgumentNullException(
                                                   "inputParagraphCollection",
                                                   string.Format("Internal error - Target {0} have the NULL {1} collection", "Shape", "paragraph"));
        }

        // Check the basement element
        if (basementElement == null)
        {
            throw new System.ArgumentNullException(
                                                   "basementElement", "Internal error - Destination HTML element is NULL");
        }

        // Check the output stylesheet
        if (outputStylesheet == null)
        {
            throw new System.ArgumentNullException(
                                                   "outputStylesheet", "Internal error - Destination stylesheet is NULL");
        }

        // Check input collection length
        if (paragraphs.Count == 0)
        {
            // An empty collection writes nothing to the element or stylesheet.
            return;
        }

        // Initialize collection enumerator
        System.Collections.IEnumerator paragraphEnumerator = paragraphs.GetEnumerator();

        // Go through input collection of paragraphs
        while (paragraphEnumerator.MoveNext())
        {
            // Get enumerator's element as IParagraph object.
            Aspose.Slides.IParagraph paragraph = (Aspose.Slides.IParagraph)paragraphEnumerator.Current;
            if (paragraph == null)
            {
                continue;
            }

            // Check paragraph's bullet type.
            bool paragraphNotNull;
            // The inner loop handles one run of paragraphs. A paragraph whose effective bullet
            // type orders below Symbol is written by wkt, and that ends the run. Otherwise bryo
            // gets the enumerator and can advance it through the following paragraphs. When bryo
            // returns false, Current is read again and, if non-null, its bullet type is checked
            // again. The run ends when bryo returns true or Current is null. The outer MoveNext
            // then steps past whatever element the enumerator is on.
            do
            {
                if (paragraph.ParagraphFormat.GetEffective().Bullet.Type < Aspose.Slides.BulletType.Symbol)
                {
                    ParagraphFormatConverter.wkt(paragraph, basementElement, outputStylesheet);
                    break;
                }

                // Try to create bullets from Shape's paragraphs
                paragraphNotNull = BulletStyler.bryo(paragraphEnumerator, basementElement, outputStylesheet);
                if (!paragraphNotNull)
                {
                    paragraph = (Aspose.Slides.IParagraph)paragraphEnumerator.Current;
                    // The flag becomes true only when Current is null, which ends the run; a
                    // non-null element goes round the loop again.
                    paragraphNotNull = paragraph == null;
                }
            }
            while (!paragraphNotNull);
        }
    }

    internal static void WritePortions(Aspose.Slides.IPortionCollection portions, ParentElement basementElement, CssStyleSheet outputStylesheet)
    {
        // Check the portion collection
        if (ValueValidator.IsNull(portions))
        {
            throw new System.ArgumentNullException(
                                                   "inputCollection",
                                                   string.Format("Internal error - Target {0} have the NULL {1} collection", "Paragraph", "Portion"));
        }

        // Check the basement element
        if (basementElement == null)
        {
            throw new System.ArgumentNullException(
                                                   "basementElement", "Internal error - Destination HTML element is NULL");
        }

        // Check the output stylesheet
        if (outputStylesheet == null)
        {
            throw new System.ArgumentNullException(
                                                   "outputStylesheet", "Internal error - Destination stylesheet is NULL");
        }

        // When this check returns false, no portion of the collection is written.
        if (!TextEncodingKind.bocp(portions, basementElement))
        {
            return;
        }

        // Initialize collection enumerator
        System.Collections.IEnumerator portionEnumerator = portions.GetEnumerator();

        // Go through collection of portions
        while (portionEnumerator.MoveNext())
        {
            // Get actual Portion
            Aspose.Slides.IPortion portion = TextEncodingKind.bocp(portionEnumerator.Current, basementElement);
            // The two-argument bocp yields the portion to write for each element; a null result
            // skips that element.
            if (portion == null)
            {
                continue;
            }

            // Create portion formatting data
            Aspose.Slides.IPortionFormatEffectiveData portionFormatData = portion.PortionFormat.GetEffective();
            // Portions with a click hyperlink in their effective format go to bocq; all others go
            // to the four-argument bocp with the same element and stylesheet.
            if (portionFormatData.HyperlinkClick != null)
            {
                TextEncodingKind.bocq(portion, portionFormatData, basementElement, outputStylesheet);
            }
            else
            {
                TextEncodingKind.bocp(portion, portionFormatData, basementElement, outputStylesheet);
            }
        }
    }
}
