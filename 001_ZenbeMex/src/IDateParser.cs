/*
 * Declares parsing text into a DateTime, with an IFormatProvider supplying the culture rules.
 */
using System;

internal interface IDateParser
{
    DateTime ParseDate(string text, IFormatProvider provider);
}
