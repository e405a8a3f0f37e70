/*
 * Empty sealed class: no fields, only a parameterless public constructor.
 */
using Aspose.Drawing.Drawing2D;

internal sealed class Marker
{
    public Marker()
    {
    }
}
