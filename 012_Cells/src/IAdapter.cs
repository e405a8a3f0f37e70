/*
 * Contract that turns a non-generic IDictionary into an adp.
 */
using System.Collections;

internal interface IAdapter
{
    adp Adapt(IDictionary dict);
}
