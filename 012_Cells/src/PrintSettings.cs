/*
 * A plain holder for a validity flag, a label and two lists that start empty.
 */
using System.Collections;

internal sealed class PrintSettings
{
    internal bool IsValid;

    internal string Label;

    internal ArrayList Items = new ArrayList();

    internal ArrayList SubItems = new ArrayList();

    internal PrintSettings()
    {
    }
}
