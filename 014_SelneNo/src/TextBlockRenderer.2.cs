/*
 * Paints a CMX text block one character at a time at each character's stored location under the
 * block's matrix, then styles the union of the drawn characters' bounds.
 */
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class TextBlockRenderer : CmxVisitor<CmxTextBlockSpec>
{
    public TextBlockRenderer(CmxTextBlockSpec a) : base(a)
    {
    }

    public override void Paint(VectorRenderer a)
    {
        if (base.source.Text == null)
        {
            return;
        }
        CmxTextBlockSpec spec = base.source;
        Transform2D transform = MatrixExtensions2.ToMatrixData(spec.Matrix);
        // The prepended (1, -1) scale flips the glyphs, and negating each location's Y below
        // cancels that flip for positions, so (5, 8) is drawn at (5, -8) and lands back at (5, 8)
        // before spec.Matrix applies.
        transform.Scale(1f, -1f, MatrixOrder.Prepend);
        a.PushCanvas(transform);
        SelneNo.Font font = spec.Font;
        TextFont textFont = FontFactory2.bajj().qky(font.Name, font.Size, (System.Drawing.FontStyle)font.Style);
        a.SetFont(textFont);
        SelneNo.RectangleF empty = SelneNo.RectangleF.Empty;
        int num = spec.Text.Length;
        for (int i = 0; i < num; i++)
        {
            char c = spec.Text[i];
            // Whitespace and control characters are skipped for both drawing and bounds, but i
            // still indexes CharLocations, so CharLocations needs one entry per character of Text.
            if (!char.IsWhiteSpace(c) && !char.IsControl(c))
            {
                string s = spec.Text.Substring(i, 1);
                SelneNo.PointF point = spec.CharLocations[i];
                point.Y = -point.Y;
                a.DrawText(s, point);
                SelneNo.SizeF d = SelneNo.Graphics.dnzz(font, s);
                if (empty.IsEmpty)
                {
                    empty = new SelneNo.RectangleF(point, d);
                }
                else
                {
                    empty = SelneNo.Extensions.RectangleExtensions.UnionWith(empty, new SelneNo.RectangleF(point, d));
                }
            }
        }
        a.PrepareStyle(empty);
        a.ApplyStyles();
    }
}
