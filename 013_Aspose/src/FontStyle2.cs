/*
 * Combinable font style bits; Bold | Italic gives 6, and Regular is 1, not 0.
 */
using System;

[Flags]
public enum FontStyle2
{
    Regular = 1,
    Bold = 2,
    Italic = 4,
}
