/*
 * Holds a single ushort, read and replaced through internal accessors.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class UShortHolder : ShapeRecord5
{
    private ushort value;

    internal ushort GetValue()
    {
        return value;
    }

    internal void SetValue(ushort value)
    {
        this.value = value;
    }
}
