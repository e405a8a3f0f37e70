/*
 * Orders annotations by type for sorting. TextRedaction ranks highest, then TextReplacement, then
 * TextHighlight, and every other type ties with the rest, so an ascending sort puts those other
 * types first and redactions last.
 */
using System.Collections.Generic;
using GalnoRas.Annotation.Models.AnnotationModels;

internal sealed class AnnotationTypeComparer2 : IComparer<AnnotationBase>
{
    public int Compare(AnnotationBase x, AnnotationBase y)
    {
        // A null on either side counts as a tie, as do two annotations of the same type.
        if (x == null || y == null || x.Type == y.Type)
        {
            return 0;
        }

        if (x.Type == GalnoRas.Annotation.Options.AnnotationType.TextRedaction)
        {
            return 1;
        }

        if (y.Type == GalnoRas.Annotation.Options.AnnotationType.TextRedaction)
        {
            return -1;
        }

        if (x.Type == GalnoRas.Annotation.Options.AnnotationType.TextReplacement)
        {
            return 1;
        }

        if (y.Type == GalnoRas.Annotation.Options.AnnotationType.TextReplacement)
        {
            return -1;
        }

        if (x.Type == GalnoRas.Annotation.Options.AnnotationType.TextHighlight)
        {
            return 1;
        }

        if (y.Type == GalnoRas.Annotation.Options.AnnotationType.TextHighlight)
        {
            return -1;
        }

        return 0;
    }
}
