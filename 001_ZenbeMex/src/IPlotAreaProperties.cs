/*
 * Plot area fill, line and shape type, each with getter and setter, plus reset, a fill test, a
 * color context and an automatic flag.
 */
using ZenbeMex.Drawing.Charts;

internal interface IPlotAreaProperties
{
    void Reset();

    bool HasFill();

    FillFormat2 GetFill();

    void SetFill(FillFormat2 fill);

    ShapeLineFormat GetLine();

    void SetLine(ShapeLineFormat line);

    ChartShapeType GetShapeType();

    void SetShapeType(ChartShapeType shapeType);

    ColorContext GetColorContext();

    bool IsAutomatic();
}
