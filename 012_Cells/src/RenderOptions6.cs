/*
 * Holds a mutable list of composite labels that starts empty.
 */
using Aspose.Cells;
using System.Collections.Generic;

internal sealed class RenderOptions6
{
	public List<CompositeLabel> Items = new List<CompositeLabel>();
}
