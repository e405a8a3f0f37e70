/*
 * A List of GlyphComponent items that adds only an internal parameterless constructor.
 */
using System.Collections.Generic;

internal sealed class DmkCollection : List<GlyphComponent>
{
	internal DmkCollection()
	{
	}
}
