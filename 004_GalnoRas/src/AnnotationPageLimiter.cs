/*
 * Shrinks an annotation list in place unless License.cskz or License.csky is set. One method drops
 * every annotation whose page number is above 3. The other keeps only the first four entries. With
 * either flag set, both methods leave the list untouched.
 */
using System.Collections.Generic;
using GalnoRas.Annotation;
using GalnoRas.Annotation.Models.AnnotationModels;

internal static class AnnotationPageLimiter
{
    internal static void RemoveBeyondPageLimit(List<AnnotationBase> annotations)
    {
        if (!License.cskz && !License.csky)
        {
            List<AnnotationBase> toRemove = new List<AnnotationBase>();
            foreach (AnnotationBase annotation in annotations)
            {
                if (annotation.PageNumber > 3)
                {
                    toRemove.Add(annotation);
                }
            }
            // Removal runs in a second pass because removing from a List while a foreach is
            // enumerating it throws InvalidOperationException.
            foreach (AnnotationBase annotation in toRemove)
            {
                annotations.Remove(annotation);
            }
        }
    }

    internal static void TrimToPageLimit(List<AnnotationBase> annotations)
    {
        if (!License.cskz && !License.csky && annotations.Count > 4)
        {
            // For a list of 10, this removes indexes 4 through 9 (six items) and keeps positions 0
            // to 3.
            annotations.RemoveRange(4, annotations.Count - 4);
        }
    }
}
