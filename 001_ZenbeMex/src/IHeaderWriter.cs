/*
 * Writes a named group of headers given as a dictionary from strings to strings.
 */
using System.Collections.Generic;

internal interface IHeaderWriter
{
    void WriteHeaders(string name, IDictionary<string, string> headers);
}
