/*
 * Orders annotations by type so that an ascending sort puts text redactions after the other types
 * and text replacements last.
 */
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using System.Collections.Generic;

internal sealed class AnnotationTypeComparer : IComparer<AnnotationBase>
{
	public int Compare(AnnotationBase a, AnnotationBase b)
	{
		if (a == null || b == null)
		{
			return 0;
		}
		if (a.Type == b.Type)
		{
			return 0;
		}
		// Replacement is tested before redaction, so a replacement always sorts after a redaction.
		// Other pairs of types, and any null argument, compare as equal.
		if (a.Type == AnnotationType.TextReplacement)
		{
			return 1;
		}
		if (b.Type == AnnotationType.TextReplacement)
		{
			return -1;
		}
		if (a.Type == AnnotationType.TextRedaction)
		{
			return 1;
		}
		if (b.Type == AnnotationType.TextRedaction)
		{
			return -1;
		}
		return 0;
	}
}
