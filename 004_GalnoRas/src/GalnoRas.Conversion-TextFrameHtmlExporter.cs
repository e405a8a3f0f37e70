/*
 * Converts slide text into HTML elements and styles. WriteParagraphs walks a text frame's
 * paragraphs and passes each one either to the plain writer or to the bullet handler.
 * WritePortions writes each text run of a paragraph, choosing a linked form when the run has a
 * click hyperlink and a plain form otherwise. Both methods reject a null collection, element or
 * stylesheet, and both write into the element and stylesheet they are given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aspose.Slides;

internal static class TextFrameHtmlExporter
{
    internal static void WriteParagraphs(IParagraphCollection inputParagraphCollection, ElementNode4 basementElement, StyleSheet outputStylesheet)
    {
        if (Validator.IsNull(inputParagraphCollection))
        {
            throw new ArgumentNullException(nameof(inputParagraphCollection), string.Format("Internal error - Target {0} have the NULL {1} collection", "Shape", "paragraph"));
        }
        if (basementElement == null)
        {
            throw new ArgumentNullException(nameof(basementElement), "Internal error - Destination HTML element is NULL");
        }
        if (outputStylesheet == null)
        {
            throw new ArgumentNullException(nameof(outputStylesheet), "Internal error - Destination stylesheet is NULL");
        }
        if (inputParagraphCollection.Count == 0)
        {
            return;
        }
        // A raw enumerator is used so that the bullet handler can advance it itself across a run
        // of list paragraphs.
        IEnumerator paragraphs = ((IEnumerable<IParagraph>)inputParagraphCollection).GetEnumerator();
        while (paragraphs.MoveNext())
        {
            var paragraph = (IParagraph)paragraphs.Current;
            if (paragraph != null)
            {
                bool hasmoved;
                do
                {
                    // Bullet types whose enum value is below Symbol (None and NotDefined in the
                    // library) count as unbulleted; such a paragraph is written on its own, and
                    // the inner loop ends.
                    if (paragraph.ParagraphFormat.GetEffective().Bullet.Type < BulletType.Symbol)
                    {
                        PlainParagraphWriter.HandleParagraphsWithoutBullets(paragraph, basementElement, outputStylesheet);
                        break;
                    }
                    // The handler receives the shared enumerator and may move it. A false result
                    // makes the loop re-examine whatever paragraph is now current, as either plain
                    // or bulleted. A true result ends the inner loop so the outer MoveNext
                    // continues.
                    hasmoved = BulletStyleBuilder.HandleBulletParagraphs(paragraphs, basementElement, outputStylesheet);
                    if (!hasmoved)
                    {
                        paragraph = (IParagraph)paragraphs.Current;
                        // A null current paragraph ends the inner loop instead of being
                        // dereferenced.
                        hasmoved = (paragraph == null);
                    }
                }
                while (!hasmoved);
            }
        }
    }

    internal static void WritePortions(IPortionCollection inputCollection, ElementNode4 basementElement, StyleSheet outputStylesheet)
    {
        if (Validator.IsNull(inputCollection))
        {
            throw new ArgumentNullException(nameof(inputCollection), string.Format("Internal error - Target {0} have the NULL {1} collection", "Paragraph", "Portion"));
        }
        if (basementElement == null)
        {
            throw new ArgumentNullException(nameof(basementElement), "Internal error - Destination HTML element is NULL");
        }
        if (outputStylesheet == null)
        {
            throw new ArgumentNullException(nameof(outputStylesheet), "Internal error - Destination stylesheet is NULL");
        }

        // When the helper reports false, no portions are written at all.
        if (!SymbolFontHelpers.IsNotEmptyAndCreate(inputCollection, basementElement))
        {
            return;
        }
        foreach (IPortion portion in inputCollection)
        {
            var portionMain = SymbolFontHelpers.LoadTargetInOutputStructure(portion, basementElement);
            // Portions the helper maps to null are skipped.
            if (portionMain == null)
            {
                continue;
            }
            IPortionFormatEffectiveData effectivePortionFormat = portionMain.PortionFormat.GetEffective();
            // Portions with no click hyperlink in their effective format take the plain tag path;
            // the rest are written together with their action links.
            if (effectivePortionFormat.HyperlinkClick == null)
            {
                SymbolFontHelpers.PrepareForAddingResultTag(portionMain, effectivePortionFormat, basementElement, outputStylesheet);
            }
            else
            {
                SymbolFontHelpers.SetActionLinks(portionMain, effectivePortionFormat, basementElement, outputStylesheet);
            }
        }
    }
}
