/*
 * Builds the rendered content (a Vt) for a layout node backed by a shape, a group shape or an
 * office-math node, and answers the flags that decide how that node is laid out. c creates the
 * object, runs d, then reads back the AX that d stored in b, so d must run before l. VML shapes
 * are rendered through wX and other shapes through mW. g may then wrap the result in a labelled bu
 * node, and h rebases its transform so the shape's bounds start at the origin, rotating first when
 * asked. Every flag check shares the Tma cached in a.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed partial class Oqa : Fqa
{
    /// <summary>
    /// Created from the node by x() on first use and reused by every later flag check.
    /// </summary>
    private Tma a;

    /// <summary>
    /// Set by e or f while d runs, and read by h and j for the shape bounds o(). It stays null when
    /// d takes the office-math branch.
    /// </summary>
    private AX b;

    internal Oqa(gla a)
        : base(a)
    {
    }

    /// <summary>
    /// l is read only after d has run, because l returns the AX that d's shape branch assigns.
    /// </summary>
    internal static AX c(vpa a)
    {
        Oqa oqa = new Oqa(a);
        oqa.d(a.Vka1RIk());
        return phb.a<AX, Oqa>(oqa.l(), oqa);
    }

    internal override void sqa1RIg(XT visitor)
    {
        visitor.XT1RIz(this);
    }

    /// <summary>
    /// Shapes and group shapes with VML markup go to e, any other shape markup goes to f, office
    /// math goes to i, and any other node type throws.
    /// </summary>
    internal Vt d(jqa context)
    {
        switch (this.v().NodeType)
        {
            case ZenbeMex.NodeType.Shape:
            case ZenbeMex.NodeType.GroupShape:
                if (((ZenbeMex.Drawing.ShapeBase)this.v()).MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml)
                {
                    return this.e(context);
                }
                return this.f(context);
            case ZenbeMex.NodeType.OfficeMath:
                return this.i();
            default:
                throw new InvalidOperationException(iEb.i(-613160114));
        }
    }

    private Vt e(jqa context)
    {
        Mpa mpa = null;
        // An Mpa is built and given the context only when n() is true; otherwise null is passed on
        // to the renderer.
        if (this.u().n())
        {
            mpa = new Mpa(this.u());
            mpa.jX1RIl(context);
        }
        float num = this.k();
        ZenbeMex.Drawing.ShapeBase shapeBase = (ZenbeMex.Drawing.ShapeBase)this.v();
        ZenbeMex.Document document = ((ZenbeMex.Node)shapeBase).j();
        this.b = new AX(shapeBase, SizeF.Empty, num);
        IDictionary<ZenbeMex.Drawing.ShapeBase, hW> groupMetafiles = ((ZenbeMex.Document)this.v().Document).rb();
        Vt vt = new wX(mpa, document.WarningCallback, groupMetafiles).h(this.b, context.ta() || !shapeBase.Xa());
        vt = Oqa.g(vt, shapeBase);
        // Whether rotation is applied follows the AX's IsInline value here, while f uses kd().d()
        // instead.
        this.h(vt, this.b.s().IsInline);
        return vt;
    }

    private Vt f(jqa context)
    {
        Mpa mpa = null;
        if (this.u().n())
        {
            mpa = new Mpa(this.u());
            mpa.jX1RIl(context);
        }
        yU renderOptions = context.mb();
        wU layoutOptions = context.qb();
        ZenbeMex.Document document = ((ZenbeMex.Document)this.v().Document);
        document.pb().ub(context.tb());
        IDictionary<ZenbeMex.Drawing.ShapeBase, hW> imagesByShape = document.rb();
        mW mW = new mW(document.WarningCallback, renderOptions, layoutOptions, mpa, imagesByShape);
        ZenbeMex.Drawing.ShapeBase shape = (ZenbeMex.Drawing.ShapeBase)this.v();
        this.b = new AX(shape);
        Vt vt = mW.f(this.b, context.ta() || !this.b.s().Xa());
        vt = Oqa.g(vt, shape);
        this.h(vt, ((ZenbeMex.Drawing.ShapeBase)this.v()).kd().d());
        return vt;
    }

    /// <summary>
    /// Content passes through unchanged unless ab() is true and Xa(), Ya() and Za() are all false.
    /// </summary>
    private static Vt g(Vt content, ZenbeMex.Drawing.ShapeBase shape)
    {
        if (!shape.ab() || shape.Xa() || shape.Ya() || shape.Za())
        {
            return content;
        }
        if (content.Tt1RIa() != null)
        {
            // Keeps the first four values of the existing transform and zeroes the last two before
            // the content is nested.
            content.Tt1RIb(new ri(content.Tt1RIa().ja(), content.Tt1RIa().ka(), content.Tt1RIa().la(), content.Tt1RIa().ma(), 0f, 0f));
        }
        bu node = new bu(cu.bh);
        // The label prefix depends on whether the markup is DML, and shape.H() is appended to it.
        string text = shape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Dml ? iEb.i(-612983554) : iEb.i(-612983690);
        node.e(text + shape.H().ToString());
        ((Rt)node).e(content);
        // The caller receives a new Vt whose only child is the bu node that holds the original
        // content.
        content = new Vt();
        content.e(node);
        return content;
    }

    private void h(Vt content, bool applyRotation)
    {
        if (content == null)
        {
            return;
        }
        // A missing transform is replaced by a default ri; an existing one keeps its first four
        // values and has its last two zeroed.
        if (content.Tt1RIa() == null)
        {
            content.Tt1RIb(new ri());
        }
        else
        {
            content.Tt1RIb(new ri(content.Tt1RIa().ja(), content.Tt1RIa().ka(), content.Tt1RIa().la(), content.Tt1RIa().ma(), 0f, 0f));
        }
        bool flag = false;
        if (applyRotation)
        {
            flag = this.j(content);
        }
        // After a rotation the offsets swap axes. With bounds Left 10 and Top 20, an unrotated
        // shape is translated by (-10, -20) and a rotated one by (-20, -10).
        float num = (!flag ? (-this.b.o().Left) : (-this.b.o().Top));
        float num2 = (!flag ? (-this.b.o().Top) : (-this.b.o().Left));
        content.Tt1RIa().S(num, num2, aEb.Append);
    }

    private Vt i()
    {
        // Office math needs no shape rendering; the Vt is taken directly from the Vma held by the
        // owning element.
        Vma vma = (Vma)this.u().C();
        return (Vt)vma.e().La().Ht1RId();
    }

    private bool j(Vt content)
    {
        float num = wva.F(this.v());
        // A zero angle leaves the transform untouched and returns false, so h uses unswapped
        // offsets.
        if (num == 0f)
        {
            return false;
        }
        num = 0f - num;
        PointF pointF = Vi.a(this.b.o());
        // The transform moves to the point from Vi.a, rotates by the negated angle, and moves back
        // with X and Y swapped. For the point (50, 30) it appends (-50, -30), then the rotation,
        // then (30, 50).
        content.Tt1RIa().S(0f - pointF.X, 0f - pointF.Y, aEb.Append);
        content.Tt1RIa().Q(num, aEb.Append);
        content.Tt1RIa().S(pointF.Y, pointF.X, aEb.Append);
        return true;
    }

    private float k()
    {
        return Ag.Ua(((sqa)this).b.gla1RIk().y());
    }

    internal AX l()
    {
        return this.b;
    }

    internal bool m()
    {
        return this.x().c;
    }

    [SpecialName]
    internal override bool Fqa1RIs()
    {
        if (!this.m())
        {
            return false;
        }
        return base.Fqa1RIs();
    }

    /// <summary>
    /// Checks run in order and the first match wins. Base false, m() false, or double
    /// strike-through with o() all give false. Tma flags k, u or j give true, as does qc above hbg.
    /// gb(), a group shape with qc below hbg, or a shape type strictly between NonPrimitive and
    /// TextPlainText give false.
    /// </summary>
    [SpecialName]
    internal override bool Fqa1RIt()
    {
        if (!base.Fqa1RIt())
        {
            return false;
        }
        if (!this.m())
        {
            return false;
        }
        if (this.P().DoubleStrikeThrough && this.o())
        {
            return false;
        }
        if (this.x().Tma1RIk() || this.x().Tma1RIu() || this.x().Tma1RIj())
        {
            return true;
        }
        gva qc = ((sqa)this).b.m().qc();
        if (qc > gva.hbg)
        {
            return true;
        }
        ZenbeMex.Drawing.ShapeBase shapeBase = this.v() as ZenbeMex.Drawing.ShapeBase;
        if (shapeBase.gb())
        {
            return false;
        }
        if (this.v().NodeType == ZenbeMex.NodeType.GroupShape && qc < gva.hbg)
        {
            return false;
        }
        if (shapeBase.ShapeType > ZenbeMex.Drawing.ShapeType.NonPrimitive && shapeBase.ShapeType < ZenbeMex.Drawing.ShapeType.TextPlainText)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shares its first two checks with o(). After those, Tma1RIk gives false and Tma1RIj gives
    /// true.
    /// </summary>
    internal bool n()
    {
        if (this.x().Tma1RIo() || this.x().Tma1RIu() || (this.x().Tma1RIj() && !this.x().Tma1RIp()))
        {
            return true;
        }
        // Above hah, only the first condition can give true.
        if (this.t() > gva.hah)
        {
            return false;
        }
        if (this.x().Tma1RIk())
        {
            return false;
        }
        if (this.x().Tma1RIj())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike n(), Tma1RIs here gives true instead of Tma1RIk giving false.
    /// </summary>
    internal bool o()
    {
        if (this.x().Tma1RIo() || this.x().Tma1RIu() || (this.x().Tma1RIj() && !this.x().Tma1RIp()))
        {
            return true;
        }
        if (this.t() > gva.hah)
        {
            return false;
        }
        if (this.x().Tma1RIs())
        {
            return true;
        }
        if (this.x().Tma1RIj())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// False for an Hla container, for Tma1RIk, or for c together with Tma1RIu. It is also false
    /// when qc is at most hah, Tma1RIj and c hold, the grandparent is a Cell and Tma1RIv is false.
    /// </summary>
    internal bool p()
    {
        if (this.u().Vka1RIe() is Hla)
        {
            return false;
        }
        if (this.x().Tma1RIk())
        {
            return false;
        }
        if (this.x().c && this.x().Tma1RIu())
        {
            return false;
        }
        if (((sqa)this).b.m().qc() <= gva.hah && this.x().Tma1RIj() && this.x().c && ((sqa)this).b.gla1RIk().gla1RIk().gla1RIj() == foa.Cell && !this.x().Tma1RIv())
        {
            return false;
        }
        return true;
    }

    private gva t()
    {
        return ((sqa)this).b.m().qc();
    }

    private vpa u()
    {
        return (vpa)((sqa)this).b;
    }

    internal ZenbeMex.Node v()
    {
        return this.u().t();
    }

    [SpecialName]
    internal override PointF sqa1RIh()
    {
        // The base position is used unless the O() setting is on and hma.m finds an hma. In that
        // case its point, converted by Ag.Za, is shifted down by base.J().
        if (!this.T().cc().s().O())
        {
            return base.sqa1RIh();
        }
        hma hma = hma.m(this.T());
        if (hma == null)
        {
            return base.sqa1RIh();
        }
        Point point = hma.ra();
        PointF pointF = Ag.Za(point);
        float y = pointF.Y + base.J();
        float x = pointF.X;
        return new PointF(x, y);
    }

    internal string w()
    {
        Tma tma = ((vpa)this.T()).C();
        // Nodes that are not shapes yield an empty string rather than null.
        if (tma.Tma1RIh() is ZenbeMex.Drawing.ShapeBase)
        {
            return ((ZenbeMex.Drawing.ShapeBase)tma.Tma1RIh()).AlternativeText;
        }
        return string.Empty;
    }

    internal bool q()
    {
        if (!this.s())
        {
            return this.r();
        }
        return true;
    }

    private bool r()
    {
        ZenbeMex.Drawing.ShapeBase shapeBase = this.v() as ZenbeMex.Drawing.ShapeBase;
        // object.Equals is true only when the entry for key 1343 is a boxed boolean true, so a
        // missing kd() or entry leaves the shape eligible.
        bool bdChart = shapeBase != null && shapeBase.kd() != null && object.Equals(true, shapeBase.kd().f(1343));
        return this.T().gla1RIga().y() > 0 && this.T().C() && !bdChart;
    }

    private Tma x()
    {
        if (this.a == null)
        {
            this.a = Tma.d(this.v());
        }
        return this.a;
    }
}
