/*
 * Equatable selector that redeclares ToString and reports its total Specificity.
 */
using System;

internal interface ISelector : IEquatable<ISelector>
{
	string ToString();

	Specificity Total();
}
