/*
 * ComparisonBase2 rule that also exposes its prelude as a string.
 */
using System;

internal interface IAtRule : ComparisonBase2, CssRule2, ITextSerializer, IEquatable<ComparisonBase2>
{
	string GetPrelude();
}
