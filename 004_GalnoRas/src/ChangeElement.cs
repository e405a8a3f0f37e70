/*
 * Describes one compared element: a kind string, a change type, layout, depth, style changes, a
 * caption, a formatting state and tags. Each of these but the kind is read and replaced through a
 * Get/Set method pair; the kind string has only a getter.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface ChangeElement
{
	string GetElementKind();

	ChangeType GetChangeType();

	void SetChangeType(ChangeType value);

	ShapeStyleBase GetLayout();

	void SetLayout(ShapeStyleBase value);

	int GetDepth();

	void SetDepth(int value);

	StyleChangeInfo[] GetStyleChanges();

	void SetStyleChanges(StyleChangeInfo[] value);

	string GetCaption();

	void SetCaption(string value);

	ComparisonStateBase GetFormatting();

	void SetFormatting(ComparisonStateBase value);

	List<string> GetTags();

	void SetTags(List<string> value);
}
