/*
 * Writes a layer's colour id followed by a zero, turning negative ids non-negative when the
 * negative-colour flag is set.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Diagnostics.CodeAnalysis;

internal sealed class ColorIdEntry : LayerObject
{
    public override void Close()
    {
        WriteCommonFields();

        var colorId = GetLayer().ColorId;
        if (HasNegativeColor())
        {
            // With the flag set, -5 becomes 5 and -1 becomes 0, while non-negative ids pass
            // through unchanged.
            if (colorId < -1)
                colorId *= -1;
            else if (colorId == -1)
                colorId = 0;
        }

        WriteShortFlagged(colorId);

        WriteShortFlagged(0);
    }

    protected override byte GetVersion()
    {
        byte value = (byte)GetLayer().Flags;
        return value;
    }

    protected override short GetShortValue()
    {
        short value = (short)(HasNegativeColor() ? 0 : 1);
        return value;
    }
}
