/// <summary>
/// Abstract checks that subclasses answer: emptiness, presence of a value, validity and a match
/// against a section filter.
/// </summary>
internal abstract class FlagEvaluator
{
	internal abstract bool IsEmpty();

	internal abstract bool HasValue();

	internal abstract bool IsValid();

	internal abstract bool MatchesFilter(SectionOptionsId filter);

}
