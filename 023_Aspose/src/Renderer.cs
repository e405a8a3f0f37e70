/*
 * Base for types that draw one record onto a GDI+ Graphics surface with given options.
 */
using System.Drawing;

internal abstract class Renderer
{
    protected Renderer()
    {
    }

    internal abstract void Draw(RecordBase4 record, Graphics graphics, DrawOptions options);
}
