/*
 * Abstract composite node with paired get and set members for three arrays, a grid size given by
 * row and column counts, and a list of BoundingBox entries.
 */
using System.Collections.Generic;

internal abstract class GroupBase : CompositeNode4
{
	internal abstract ItemListBase[] Items();

	internal abstract void SetItems(ItemListBase[] items);

	internal abstract ItemNameBuilder[] Fields();

	internal abstract void SetFields(ItemNameBuilder[] fields);

	internal abstract SettingsBase2[] Children();

	internal abstract void SetChildren(SettingsBase2[] children);

	/// <summary>
	/// Rows and Columns are plain integer accessors, and nothing declared here ties them to the
	/// lengths of the arrays.
	/// </summary>
	internal abstract int Rows();

	internal abstract void SetRows(int rows);

	internal abstract int Columns();

	internal abstract void SetColumns(int columns);

	internal abstract List<BoundingBox> Entries();

	internal abstract void SetEntries(List<BoundingBox> entries);
}
