/// <summary>
/// Classifies annotations by their Type value and filters lists of them. Four predicates each
/// switch over a fixed set of annotation types and return a flag. The Where methods walk an input
/// list in order and copy each item that passes a test into a new list; the test is one of those
/// predicates, a predicate from the caller, or an exact type match. No state is kept between calls,
/// and the input list is never changed.
/// </summary>
internal sealed class AnnotationFilters
{
/// <summary>
/// Returns true for seven types, the six text decorations plus SearchText, and false for every
/// other type; a null annotation fails on the Type read before any case is checked.
/// </summary>
public static bool IsTextEffect(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation)
	{
		switch (annotation.Type)
		{
		case GalnoRas.Annotation.Options.AnnotationType.TextHighlight:
		case GalnoRas.Annotation.Options.AnnotationType.TextRedaction:
		case GalnoRas.Annotation.Options.AnnotationType.TextReplacement:
		case GalnoRas.Annotation.Options.AnnotationType.TextStrikeout:
		case GalnoRas.Annotation.Options.AnnotationType.TextSquiggly:
		case GalnoRas.Annotation.Options.AnnotationType.SearchText:
		case GalnoRas.Annotation.Options.AnnotationType.TextUnderline:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Differs from IsTextEffect only in its set of types: Link counts here, while SearchText does
	/// not.
	/// </summary>
	public static bool IsMarkupAnnotation(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation)
	{
		switch (annotation.Type)
		{
		case GalnoRas.Annotation.Options.AnnotationType.Link:
		case GalnoRas.Annotation.Options.AnnotationType.TextHighlight:
		case GalnoRas.Annotation.Options.AnnotationType.TextRedaction:
		case GalnoRas.Annotation.Options.AnnotationType.TextReplacement:
		case GalnoRas.Annotation.Options.AnnotationType.TextStrikeout:
		case GalnoRas.Annotation.Options.AnnotationType.TextSquiggly:
		case GalnoRas.Annotation.Options.AnnotationType.TextUnderline:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Returns false only for five text types. TextSquiggly, Link and SearchText all fall to the
	/// default and yield true, so this is not the negation of IsMarkupAnnotation.
	/// </summary>
	public static bool IsNotTextMarkup(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation)
	{
		switch (annotation.Type)
		{
		case GalnoRas.Annotation.Options.AnnotationType.TextHighlight:
		case GalnoRas.Annotation.Options.AnnotationType.TextRedaction:
		case GalnoRas.Annotation.Options.AnnotationType.TextReplacement:
		case GalnoRas.Annotation.Options.AnnotationType.TextStrikeout:
		case GalnoRas.Annotation.Options.AnnotationType.TextUnderline:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// Like IsNotTextMarkup with Link added to the false cases; TextSquiggly and SearchText still
	/// return true.
	/// </summary>
	public static bool IsNotLinkOrTextMarkup(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation)
	{
		switch (annotation.Type)
		{
		case GalnoRas.Annotation.Options.AnnotationType.Link:
		case GalnoRas.Annotation.Options.AnnotationType.TextHighlight:
		case GalnoRas.Annotation.Options.AnnotationType.TextRedaction:
		case GalnoRas.Annotation.Options.AnnotationType.TextReplacement:
		case GalnoRas.Annotation.Options.AnnotationType.TextStrikeout:
		case GalnoRas.Annotation.Options.AnnotationType.TextUnderline:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// Builds a fresh list in source order; an empty input yields an empty list, and a null list
	/// throws when the foreach starts.
	/// </summary>
	public static System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> WhereTextEffect(System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations)
	{
		GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotationBase = default(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase);
		System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> list = new System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase>();
		foreach (GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase item in annotations)
		{
			annotationBase = item;
			if (!IsTextEffect(annotationBase))
			{
				continue;
			}
			list.Add(annotationBase);
		}
		return list;
	}

	/// <summary>
	/// Keeps each item for which the predicate returns true, calling it once per item in list
	/// order; an exception from the predicate propagates and no partial list is returned.
	/// </summary>
	public static System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> WhereMatching(System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations, System.Predicate<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> predicate)
	{
		GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotationBase = default(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase);
		System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> list = new System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase>();
		foreach (GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase item in annotations)
		{
			annotationBase = item;
			if (!predicate(annotationBase))
			{
				continue;
			}
			list.Add(annotationBase);
		}
		return list;
	}

	/// <summary>
	/// Keeps the items IsNotTextMarkup accepts and drops the five text types it rejects: for [Link,
	/// TextHighlight, TextSquiggly] the result is [Link, TextSquiggly].
	/// </summary>
	public static System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> WhereMarkup(System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations)
	{
		GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotationBase = default(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase);
		System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> list = new System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase>();
		foreach (GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase item in annotations)
		{
			annotationBase = item;
			if (!IsNotTextMarkup(annotationBase))
			{
				continue;
			}
			list.Add(annotationBase);
		}
		return list;
	}

	/// <summary>
	/// Behaves the same as WhereMatching: one predicate call per item, with matches copied in order
	/// into a new list.
	/// </summary>
	public static System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> WhereSatisfying(System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations, System.Predicate<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> predicate)
	{
		GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotationBase = default(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase);
		System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> list = new System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase>();
		foreach (GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase item in annotations)
		{
			annotationBase = item;
			if (!predicate(annotationBase))
			{
				continue;
			}
			list.Add(annotationBase);
		}
		return list;
	}

	/// <summary>
	/// Compares Type with the given value by exact equality, so related types are not grouped
	/// together here.
	/// </summary>
	public static System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> WhereType(System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations, GalnoRas.Annotation.Options.AnnotationType type)
	{
		GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotationBase = default(GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase);
		System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> list = new System.Collections.Generic.List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase>();
		foreach (GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase item in annotations)
		{
			annotationBase = item;
			if (annotationBase.Type != type)
			{
				continue;
			}
			list.Add(annotationBase);
		}
		return list;
	}
}
