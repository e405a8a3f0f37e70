/*
 * Prepares a list of annotations for saving a page range by filtering, shifting and renumbering
 * their page numbers in place. GetDistinctPages produces a sorted page list of the kind
 * RenumberPages takes, which it maps onto indexes 0, 1, 2 and so on.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;

internal sealed class PageSorter
{
    public void FilterPages(List<AnnotationBase> annotations, SaveOptions options)
    {
        // Walks backwards so that RemoveAt does not shift entries still to be visited. An
        // annotation stays when its page lies within FirstPage to LastPage inclusive or when it is
        // a watermark; a null page counts as outside the range.
        for (int i = annotations.Count - 1; i >= 0; i--)
        {
            int? pageNumber = annotations[i].PageNumber;
            int firstPage = options.FirstPage;
            if (pageNumber.GetValueOrDefault() >= firstPage && pageNumber != null)
            {
                pageNumber = annotations[i].PageNumber;
                int lastPage = options.LastPage;
                if (pageNumber.GetValueOrDefault() <= lastPage && pageNumber != null)
                {
                    continue;
                }
            }
            if (annotations[i].Type != AnnotationType.Watermark)
            {
                annotations.RemoveAt(i);
            }
        }
    }

    public void OffsetPageNumbers(List<AnnotationBase> annotations, SaveOptions options)
    {
        foreach (AnnotationBase annotationBase in annotations)
        {
            int? pageNumber = annotationBase.PageNumber;
            int firstPage = options.FirstPage;
            int? num;
            // Shifts each page down by FirstPage, so page 5 with FirstPage 2 becomes 3; null pages
            // stay null.
            if (pageNumber == null)
            {
                num = null;
            }
            else
            {
                num = new int?(pageNumber.GetValueOrDefault() - firstPage);
            }
            annotationBase.PageNumber = num;
        }
    }

    public void RenumberPages(List<AnnotationBase> annotations, List<int> pages)
    {
        if (annotations.Count <= 0)
        {
            return;
        }
        // Each annotation whose page equals pages[i] gets page i, so pages [2, 5] turn pages 2 and
        // 5 into 0 and 1. Annotations on unlisted or null pages keep their numbers.
        int num = 0;
        // The sort only reorders the caller's list; the renumbering below does not depend on that
        // order.
        this.SortByPage(annotations);
        for (int i = 0; i < pages.Count; i++)
        {
            using (List<AnnotationBase>.Enumerator enumerator = annotations.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    AnnotationBase annotationBase = enumerator.Current;
                    int? pageNumber = annotationBase.PageNumber;
                    if (pageNumber != null)
                    {
                        pageNumber = annotationBase.PageNumber;
                        int valueOrDefault = pageNumber.GetValueOrDefault();
                        int num2 = pages[i];
                        if (valueOrDefault == num2 & pageNumber != null)
                        {
                            annotationBase.PageNumber = new int?(num);
                        }
                    }
                }
            }
            num++;
        }
    }

    public List<int> GetDistinctPages(List<AnnotationBase> list)
    {
        List<int> list2 = new List<int>();
        foreach (AnnotationBase ann in list)
        {
            // Null pages are skipped and repeats dropped, then the result is sorted ascending:
            // pages 3, null, 1, 3 give [1, 3].
            if (ann.PageNumber == null || list2.Contains(ann.PageNumber.Value))
            {
                continue;
            }
            list2.Add(ann.PageNumber.Value);
        }
        list2.Sort();
        return list2;
    }

    private void SortByPage(List<AnnotationBase> annotations)
    {
        // Exchange sort by page, done in place; a pair where either page is null is never swapped.
        for (int i = 0; i < annotations.Count - 1; i++)
        {
            for (int j = i + 1; j < annotations.Count; j++)
            {
                int? pageNumber = annotations[i].PageNumber;
                int? pageNumber2 = annotations[j].PageNumber;
                if (Convert.ToInt32(pageNumber) > Convert.ToInt32(pageNumber2) && pageNumber != null && pageNumber2 != null)
                {
                    AnnotationBase value = annotations[i];
                    annotations[i] = annotations[j];
                    annotations[j] = value;
                }
            }
        }
    }
}
