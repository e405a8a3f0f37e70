/*
 * A mutable holder of document metadata, two indices, a page size that defaults to 1000 by 1000, a
 * SelectedIndex that defaults to -1, empty prefix and suffix strings, and an item list.
 */
using Aspose.Cells.GridDesktop;
using System.Collections;

internal sealed class DocumentOptions
{
	internal int FirstIndex;

	internal int SecondIndex;

	internal string Title;

	internal string Author;

	internal string Subject;

	internal string Keywords;

	internal string Creator;

	internal int PageWidth = 1000;

	internal int PageHeight = 1000;

	internal int SelectedIndex = -1;

	internal string Prefix = string.Empty;

	internal string Suffix = string.Empty;

	internal ArrayList Items = new ArrayList();
}
