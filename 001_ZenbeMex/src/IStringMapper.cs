/*
 * Declares a single mapping from one string to a resulting string.
 */
using System.Numerics;

internal interface IStringMapper
{
    string MapText(string text);
}
