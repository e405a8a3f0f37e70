/*
 * Gets a KeyReader from a non-generic dictionary of values.
 */
using System.Collections;

internal interface PathAnchor
{
    KeyReader GetSource(IDictionary values);
}
