/*
 * Shape collection that adds a read-write numeric value and a string built from an index array.
 */
using Newtonsoft.Json;

internal abstract class ShapeList : ShapeCollection2
{
	internal abstract double Value();

	internal abstract void SetValue(double value);

	internal abstract string FormatValue(int[] indexes);
}
