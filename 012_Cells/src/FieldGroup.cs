/*
 * Name info built from a cell, adding a key, a label and child objects.
 */
using System.Collections;

internal sealed class FieldGroup : NameInfo
{
	internal string Key;

	internal string Label;

	internal ArrayList Children = new ArrayList();

	internal FieldGroup(CellData cell)
		: base(cell)
	{
	}
}
