/*
 * Applies a shading value, read from the context with q(), to tables, cell formats, shapes and the
 * document page. The shape and page paths act only when the value's kind is oMa.uty, which they
 * then cast to NIa. The table and cell-format paths share ApplyShading, which does the same check
 * before clearing the texture and passing the NIa result to the shading.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

/// <summary>
/// Applies a background shading to the document page, table, cell or shape.
/// </summary>
internal sealed class LHa : MGa
{
    internal LHa()
        : base(iEb.i(-612903456), false, MIa.c, mMa.m(new JLa[]
        {
            mMa.j,
            mMa.n(MIa.c)
        }))
    {
    }

    internal override void GGa1RIf(RGa context, Table table)
    {
        MIa value = context.q();
        Shading shading = new Shading();
        LHa.ApplyShading(value, shading);
        // Rows and cells are changed only when the built shading passes p(). Cells for which
        // Df1RIA(3170) holds keep their own shading.
        if (shading.p())
        {
            foreach (Row row in table.Rows)
            {
                row.l().na(shading.H());
                foreach (Cell cell in row.Cells)
                {
                    if (!cell.i().Df1RIA(3170))
                    {
                        cell.i().ba(shading.H());
                    }
                }
            }
        }
    }

    internal override void GGa1RIh(RGa context, CellFormat cellFormat)
    {
        MIa value = context.q();
        LHa.ApplyShading(value, cellFormat.Shading);
    }

    internal override void GGa1RIj(RGa context, Shape shape)
    {
        MIa value = context.q();
        if (value.Zc() == oMa.uty)
        {
            shape.ed().L71RIe(((NIa)value).b());
        }
    }

    internal override void GGa1RIi(RGa context, Document document)
    {
        MIa value = context.q();
        if (value.Zc() == oMa.uty)
        {
            document.PageColor = ((NIa)value).b().Ob();
        }
    }

    private static void ApplyShading(MIa value, Shading shading)
    {
        if (value.Zc() == oMa.uty)
        {
            shading.Texture = TextureIndex.TextureNone;
            shading.t(((NIa)value).b());
        }
    }
}
