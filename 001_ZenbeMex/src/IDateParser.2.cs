/*
 * Parses text into a DateTime using a format provider supplied by the caller.
 */
using System;

internal interface IDateParser
{
    DateTime ParseDate(string text, IFormatProvider provider);
}
