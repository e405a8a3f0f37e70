/*
 * Plain holder for one report section. Name and Text start empty, and Items and Notes start as
 * empty lists.
 */
using System.Collections;

internal sealed class ReportSection
{
	internal string Name = string.Empty;

	internal string Text = string.Empty;

	internal string Kind = StringPool.Lookup(-187856344);

	internal ArrayList Items = new ArrayList();

	internal ArrayList Notes = new ArrayList();
}
