/*
 * Rebuilds the list of a page's annotations that matter for comparison. Each annotation whose type
 * name equals a ComparisonAnnotationType member name is wrapped, tagged with that member and added
 * in page order. Text replies are linked to their parent's wrapper. A dictionary shared through
 * GetChange gives each annotation a single wrapper per call.
 */
using System;
using System.Collections.Generic;
using DraneZo;
using DraneZo.Annotations;
using GalnoRas.Comparison.Pdf.Contracts.Enum;

internal sealed class PdfAnnotationCollector
{
    private List<AlignedItem> annotations;

    internal PdfAnnotationCollector()
    {
        SetAnnotations(new List<AlignedItem>());
    }

    public List<AlignedItem> GetAnnotations()
    {
        return annotations;
    }

    public void SetAnnotations(List<AlignedItem> value)
    {
        annotations = value;
    }

    public void CollectFromPage(Page p)
    {
        // A fresh list replaces the previous one, so each call reflects only the last page.
        List<AlignedItem> list = new List<AlignedItem>();
        Dictionary<Annotation, AnnotationChange> changes = new Dictionary<Annotation, AnnotationChange>();
        foreach (Annotation annotation in p.Annotations)
        {
            object obj = FindComparisonType(annotation);
            if (obj != null)
            {
                AnnotationChange change = GetChange(changes, annotation);
                change.AnnotationType((ComparisonAnnotationType)obj);
                AlignedItem item = change;
                // If the parent's type has no match, its wrapper is created for the link but never
                // added to the list.
                if (annotation is TextAnnotation && ((TextAnnotation)annotation).InReplyTo != null)
                {
                    // The parent recorded here is the same wrapper that the list holds for the
                    // InReplyTo annotation when that annotation is kept.
                    item.Parent(GetChange(changes, ((TextAnnotation)annotation).InReplyTo));
                }
                list.Add(item);
            }
        }
        SetAnnotations(list);
    }

    private static AnnotationChange GetChange(Dictionary<Annotation, AnnotationChange> changes, Annotation a)
    {
        AnnotationChange change;
        if (!changes.TryGetValue(a, out change))
        {
            change = new AnnotationChange(a);
            changes.Add(a, change);
        }
        return change;
    }

    private static object FindComparisonType(Annotation a)
    {
        Array values = Enum.GetValues(typeof(ComparisonAnnotationType));
        foreach (object obj in values)
        {
            if (obj.ToString() == a.AnnotationType.ToString())
            {
                return obj;
            }
        }
        // Null signals no matching member; names are compared as exact, case-sensitive text.
        return null;
    }
}
