/*
 * Holds a label and a mutable list of strings that starts empty.
 */
using System.Collections.Generic;

internal sealed class NamedStringList
{
	internal string Label;

	internal IList<string> Items = new List<string>();
}
