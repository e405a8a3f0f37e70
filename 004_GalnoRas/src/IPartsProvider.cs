/*
 * Returns its parts as a list of SheetImageRenderer2.
 */
using System.Collections.Generic;

internal interface IPartsProvider
{
    List<SheetImageRenderer2> GetParts();
}
