/*
 * Visitor over search criteria with twelve Visit overloads: And, Or and Not combinations, text,
 * image, is-text and is-image tests, rotation, size, all watermarks, text formatting and vector.
 * C# picks an overload by the argument's static type, so a caller that holds only the base
 * SearchCriteria type cannot reach these overloads directly.
 */
using GalnoRas.Watermark.Search.SearchCriteria;

internal interface ISearchCriteriaVisitor
{
	void Visit(AndSearchCriteria item);

	void Visit(OrSearchCriteria item);

	void Visit(NotSearchCriteria item);

	void Visit(TextSearchCriteria item);

	void Visit(ImageSearchCriteria item);

	void Visit(IsTextSearchCriteria item);

	void Visit(IsImageSearchCriteria item);

	void Visit(RotateAngleSearchCriteria item);

	void Visit(SizeSearchCriteria item);

	void Visit(AllWatermarksCriteria item);

	void Visit(TextFormattingSearchCriteria item);

	void Visit(VectorSearchCriteria item);
}
