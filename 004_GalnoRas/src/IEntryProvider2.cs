/*
 * Exposes a CssValueTerm entry and a source object, and looks up a ContentReader2 by KeyParameter.
 */
using System;

internal interface IEntryProvider2
{
    CssValueTerm Entry();

    System.Object Source();

    ContentReader2 FindEntry(KeyParameter p0);
}
