/*
 * Maps byte values to readable image descriptions; the table holds one entry, for value 1.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ImageDescriptions : ValueDescriptionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<byte, string> Descriptions = new Dictionary<byte, string>
	{
		{ 1, "Directly photographed image" }
	};
}
