/*
 * Writes one named property, given a Context2 and a boolean flag.
 */
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using SelneNo.Shapes;
using SelneNo.Extensions;

internal interface IPropertyWriter
{
    void WriteProperty(
        string p0,
        Context2 p1,
        bool p2);
}
