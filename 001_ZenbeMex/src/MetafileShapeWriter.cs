/*
 * Writes a shape, a fill or a stroke to the kqd writer taken from the graphics object given at
 * construction, placing fixed entries looked up from StringTable2 by numeric key around the data.
 * EmitPath and EmitStrokedPath both open with the same entry and end with the same closing entry.
 * Between those, a lazily created effects renderer writes the fill for the given bounds. EmitShape
 * writes the transform, the shape's entries and position, then a second matrix built from 1 and
 * -1.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class MetafileShapeWriter
{
    internal MetafileShapeWriter(ihz ihzGraphics)
    {
        this._graphics = ihzGraphics;
    }

    /// <summary>
    /// Nothing is written when the fill is null or its efxx check returns true, so the opening and
    /// closing entries are written together or not at all.
    /// </summary>
    internal void EmitPath(FillSource2 fill, RectangleF bounds)
    {
        if (fill == null || fill.efxx())
        {
            return;
        }
        this.GetWriter().clby(StringTable2.Lookup(-2076715301));
        this.GetEffectsRenderer().ajpj(fill, bounds);
        this.GetWriter().clby(StringTable2.Lookup(-2076715305));
        this.GetWriter().clby(StringTable2.Lookup(-2076715316));
    }

    internal void EmitShape(ShapeNode2 shape)
    {
        // Starts from the shape's own matrix when bcgj returns one, otherwise from a new
        // TransformMatrix. ebpl is prepended only when cfvu on ebpm is set, and the matrix is
        // written only when elga returns false.
        TransformMatrix transform = ((shape.bcgj() != null) ? shape.bcgj().elfw() : new TransformMatrix());
        if (shape.ebpm().cfvu())
        {
            transform.elfp(shape.ebpl(), MatrixOrder.Prepend);
        }
        if (transform != null && !transform.elga())
        {
            this.GetWriter().clbx(transform);
        }
        if (tyt.eitt(shape))
        {
            this.GetWriter().clby(shape.bcgk());
        }
        euq entry = this._graphics.bzis(shape.ebpm().cfvr());
        this.GetWriter().ejnc(string.Format(StringTable2.Lookup(-2076715267), entry.bduy()));
        this.GetWriter().clbx(shape.ebpm().cfvw());
        this.GetWriter().cnqf();
        this.GetWriter().clby(StringTable2.Lookup(-2076715288));
        this.GetWriter().clbx(StringTable2.Lookup(-2076718817), NumberFormatter3.dxgo(shape.ebpp().X), NumberFormatter3.dxgo(shape.ebpp().Y));
        TransformMatrix flip = new TransformMatrix();
        flip.elfq(1f, -1f, MatrixOrder.Prepend);
        this.GetWriter().clbx(flip);
        this.GetWriter().clbx(StringTable2.Lookup(-2076718846), kqd.clbx(shape.ebpn()));
    }

    internal void EmitStrokedPath(NodeWriter2 stroke, RectangleF bounds)
    {
        // Returns without output when the stroke is null, has no ceee source, or that source's
        // efxx returns true.
        if (stroke == null || stroke.ceee() == null || stroke.ceee().efxx())
        {
            return;
        }
        this.GetWriter().clby(StringTable2.Lookup(-2076715301));
        this.GetEffectsRenderer().ajpj(stroke.ceee(), bounds);
        this.GetWriter().clbx(StringTable2.Lookup(-2076718796), NumberFormatter3.dxgm(stroke.ceea()));
        int num = ona.dehv(stroke);
        this.GetWriter().clbx(StringTable2.Lookup(-2076718755), num.ToString());
        int num2 = ona.dehw(stroke);
        this.GetWriter().clbx(StringTable2.Lookup(-2076718784), num2.ToString());
        // The miter limit is written only for miter and clipped miter joins.
        if (stroke.ceed() == LineJoin.Miter || stroke.ceed() == LineJoin.MiterClipped)
        {
            this.GetWriter().clbx(StringTable2.Lookup(-2076718742), NumberFormatter3.dxgm(stroke.ceef()));
        }
        // The dash block is written only when ceei is nonzero and ona returns an array. The value
        // written earlier under the -2076718755 key is passed on as num != 0.
        if (stroke.ceei() != 0)
        {
            float[] array = ona.dehv(stroke, num != 0);
            if (array != null)
            {
                this.GetWriter().cnqf(array);
                this.GetWriter().cnqf();
                this.GetWriter().clbx(stroke.ceeg());
                this.GetWriter().cnqf();
                this.GetWriter().clby(StringTable2.Lookup(-2076718702));
            }
        }
        this.GetWriter().clby(StringTable2.Lookup(-2076718708));
        this.GetWriter().clby(StringTable2.Lookup(-2076715316));
    }

    private kqd GetWriter()
    {
        return this._graphics.bziu();
    }

    /// <summary>
    /// Created on first use with the same graphics object, then reused by every later EmitPath and
    /// EmitStrokedPath call on this writer.
    /// </summary>
    private biq GetEffectsRenderer()
    {
        if (this._grDrawEffectsRenderer == null)
        {
            this._grDrawEffectsRenderer = new biq(this._graphics);
        }
        return this._grDrawEffectsRenderer;
    }

    private biq _grDrawEffectsRenderer;

    private readonly ihz _graphics;
}
