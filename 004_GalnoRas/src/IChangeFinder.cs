/*
 * Finds a change either from a type, a text and a shape style, or from a type alone.
 */
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface IChangeFinder
{
	BoxMetrics FindChange(ChangeType changeType, string text, IShapeStyle style);

	SettingsBase2 FindChange(ChangeType changeType);
}
