/*
 * Applies a colour from an evaluation result to tables, cell formats, shapes and the page
 * background. Tables and cell formats go through ApplyColor, which sets a background with no
 * texture; shapes and the document take the result's colour directly. Each does nothing when no
 * colour is present.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class ShadingApplier : FilteredSelector
{
    internal ShadingApplier() : base(StringTable2.Lookup(-2076939467), false, ValueKind3.Color,
        ArrayHelper3.Create(new IFlagChecker[] { ArrayHelper3.Default, ArrayHelper3.Create(ValueKind3.Color) })) { }

    internal override void ApplyTableShading(EvalResult result, Table table)
    {
        ValueKind3 category = result.GetValueKind();
        Shading shading = new Shading();
        ApplyColor(category, shading);
        // With no colour, ApplyColor leaves the shading without a background, so the table is not
        // touched.
        if (shading.HasBackground())
        {
            foreach (Row row in table.Rows)
            {
                row.GetRowProperties().SetShading(shading.GetBackgroundColor());
                foreach (Cell cell in row.Cells)
                {
                    // Cells whose properties already contain key 3170 keep their own setting; all
                    // other cells receive the row's colour.
                    if (!cell.GetCellProperties().Contains(3170))
                        cell.GetCellProperties().SetShading(shading.GetBackgroundColor());
                }
            }
        }
    }

    internal override void ApplyCellShading(EvalResult result, CellFormat format)
    {
        // Writes into the format's existing shading, so a missing colour leaves it unchanged.
        ApplyColor(result.GetValueKind(), format.Shading);
    }

    internal override void ApplyShapeFill(EvalResult result, Shape shape)
    {
        ColorValue2 color = result.GetColor();
        if (color != null)
        {
            shape.GetFillState().SetColor(color);
            shape.GetShapeProperties().SetFilled(true);
        }
    }

    internal override void ApplyDocumentBackground(EvalResult result, Document document)
    {
        ColorValue2 color = result.GetColor();
        if (color != null)
        {
            document.PageColor = color.ToColor();
        }
    }

    private static void ApplyColor(ValueKind3 kind, Shading shading)
    {
        ColorValue2 color = kind.GetColor();
        if (color != null)
        {
            // The texture is reset before the colour is set, so no earlier pattern stays over the
            // new background.
            shading.Texture = TextureIndex.TextureNone;
            shading.SetBackgroundColor(color);
        }
    }
}
