/*
 * Solid brush that stores one ArgbColor; the constructor routes through SetBrush, so a null colour
 * is rejected with ArgumentNullException both at construction and on later changes.
 */
using System;

[Configuration(FormatKind.Binary)]
internal sealed class SolidBrushHolder : BrushBase
{
    [Serialized]
    private ArgbColor color;

    [DefaultConstructor]
    public SolidBrushHolder(ArgbColor color)
        : base(Aspose.Drawing.DrBrushType.Solid)
    {
        SetBrush(color);
    }

    public ArgbColor GetBrush()
    {
        return color;
    }

    public void SetBrush(ArgbColor color)
    {
        if(color == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523015197));
        }
        this.color = color;
    }
}
