/*
 * Extends ChangeElement with a list of record-set runs, an annotation type and a parent item, each
 * read and replaced through same-named overload pairs, plus joined text.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Pdf.Contracts.Enum;

internal interface AlignedItem : ChangeElement
{
	List<IRecordSet> Runs();

	void Runs(List<IRecordSet> value);

	ComparisonAnnotationType AnnotationType();

	void AnnotationType(ComparisonAnnotationType value);

	AlignedItem Parent();

	void Parent(AlignedItem value);

	string JoinedText();
}
