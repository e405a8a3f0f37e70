/*
 * Runs a two-stage annotation pass on a target: Process sends text-effect annotations to
 * ApplyPrimary first, then markup annotations to ApplySecondary, each with a fresh empty argument
 * array.
 */
using System.Collections.Generic;
using GalnoRas.Annotation.Models.AnnotationModels;

internal abstract class AnnotationProcessor<T>
{
	protected abstract void ApplyPrimary(T target, List<AnnotationBase> annotations, object[] args);

	protected abstract void ApplySecondary(T target, List<AnnotationBase> annotations, object[] args);

	internal virtual void Process(T target, List<AnnotationBase> annotations, object[] args)
	{
		ApplyPrimary(target, AnnotationFilters.WhereTextEffect(annotations), new object[0]);
		ApplySecondary(target, AnnotationFilters.WhereMarkup(annotations), new object[0]);
	}
}
