/*
 * Turns a non-generic IDictionary into an AttributeCollection3.
 */
using System;
using System.Collections;

internal interface IDictionaryConverter
{
    AttributeCollection3 Convert(System.Collections.IDictionary p0);
}
