/*
 * Declares one operation that updates size metrics from a given stream.
 */
using System.IO;

internal interface ComparisonBase
{
	void UpdateSizeMetrics(Stream stream);
}
