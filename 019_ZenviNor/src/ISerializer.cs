/*
 * Converts objects to strings with Encode and turns strings back into objects with Decode.
 */
using System.Dynamic;

internal interface ISerializer
{
    string Encode(object p0);
    object Decode(string p0);
}
