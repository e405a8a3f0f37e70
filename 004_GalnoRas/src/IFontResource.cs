/*
 * Rule that reports emptiness, counts nodes, and gets or sets a next ElementGroup link.
 */
using System;

internal interface IFontResource : ComparisonBase2, CssRule2, ITextSerializer, IEquatable<ComparisonBase2>
{
	bool IsEmpty();

	ElementGroup GetNext();

	void SetNext(ElementGroup value);

	int CountNodes();
}
