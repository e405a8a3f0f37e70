/// <summary>Sets a color value on a column.</summary>
internal sealed class SetColorOperation : DrawingCommand
{
    /// <summary>The color value.</summary>
    private readonly int color;

    /// <summary>Initializes a new instance of the class.</summary>
    /// <param name="cell">The target cell.</param>
    /// <param name="index">The index.</param>
    /// <param name="color">The color value.</param>
    internal SetColorOperation(GridCell cell, int index, int color)
        : base(cell, DrawingMode.Color, string.Empty)
    {
        this.SetCommandType(CommandType.SetColor);
        this.SetIndex(index);
        this.color = color;
    }

    internal override void Apply(FieldVisitor visitor)
    {
        // The color is applied to the format of the column of the target cell.
        visitor.GetColumn(this.GetCell().Column()).GetFormat().GetColors()
            .SetValue(this.color);
    }
}
