/*
 * Abstract composite node for one series: a list of points, value, category and label ranges as
 * strings, a source name and a list of names. Subclasses read each one by a parameterless overload
 * and replace it by a one-argument overload.
 */
using System.Collections.Generic;

internal abstract class SeriesItem : CompositeNode4
{
	internal abstract List<NamedBase> Points();

	internal abstract void Points(List<NamedBase> value);

	internal abstract string ValueRange();

	internal abstract void ValueRange(string value);

	internal abstract string CategoryRange();

	internal abstract void CategoryRange(string value);

	internal abstract string LabelRange();

	internal abstract void LabelRange(string value);

	internal abstract string SourceName();

	internal abstract void SourceName(string value);

	internal abstract List<string> Names();

	internal abstract void Names(List<string> value);
}
