/*
 * Field-only record of two flags, a Hashtable and a List of dav.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ViewState
{
    internal bool IsOpen;

    internal bool IsDirty;

    internal Hashtable Properties;

    internal List<dav> History;
}
