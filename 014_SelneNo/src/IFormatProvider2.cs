/*
 * Supplies the list of FileFormat values that an implementer can handle, as a mutable List.
 */
using System.Collections.Generic;

[Label]
internal interface IFormatProvider2
{
    List<SelneNo.FileFormat> GetFormats();
}
