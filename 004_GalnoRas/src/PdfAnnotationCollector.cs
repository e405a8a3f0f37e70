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

    /// <summary>
    /// Replaces the collected list with one built from this page only. Only annotation types whose
    /// names appear in ComparisonAnnotationType are kept.
    /// </summary>
    public void CollectFromPage(Page p)
    {
        List<AlignedItem> list = new List<AlignedItem>();
        foreach (Annotation annotation in p.Annotations)
        {
            object obj = FindComparisonType(annotation);
            if (obj != null)
            {
                AnnotationChange change = new AnnotationChange(annotation);
                change.AnnotationType((ComparisonAnnotationType)obj);
                AlignedItem item = change;
                if (annotation is TextAnnotation && ((TextAnnotation)annotation).InReplyTo != null)
                {
                    // The parent recorded here is a new wrapper around the InReplyTo annotation,
                    // not the matching item in the list.
                    item.Parent(new AnnotationChange(((TextAnnotation)annotation).InReplyTo));
                }
                list.Add(item);
            }
        }
        SetAnnotations(LinkReplies(list));
    }

    private static List<AlignedItem> LinkReplies(List<AlignedItem> theAnnotations)
    {
        for (int i = 0; i < theAnnotations.Count; i++)
        {
            if (theAnnotations[i].Parent() != null)
            {
                theAnnotations[i].Parent(theAnnotations[i - 2]);
            }
        }
        return theAnnotations;
    }

    /// <summary>
    /// Matches on the enum member's name. Returns null when no member shares the annotation type's
    /// name, so the caller skips it.
    /// </summary>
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
        return null;
    }
}
