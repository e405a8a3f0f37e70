/*
 * Holds a fixed depth and a builder that callers append text into.
 */
using System.Text;

internal sealed class StringCollector : ReferenceBase
{
	internal StringCollector(int depth)
	{
		this.Depth = depth;
	}

	internal readonly int Depth;

	internal readonly StringBuilder text = new StringBuilder();
}
