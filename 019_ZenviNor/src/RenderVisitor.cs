/*
 * Walks a visual tree and turns each visited node into output on a ReportBuilder3 context, mostly
 * through its page builder. Paired Add and Remove visits become begin and end writes, and bitmap
 * textures pass through a TileRenderer7 conversion first. Several entity kinds are built into
 * shapes by a ShapeRenderer sharing the context's row set, then visited again. Text shapes are
 * either expanded into a VisitableNode2 of glyph shapes and revisited, or written as plain labels.
 */
using System;
using System.Collections.Generic;

internal class RenderVisitor : VisualNode
{
    private string displayName;

    private ShapeRenderer shapeRenderer;

    private ReportBuilder3 context;

    private readonly TileRenderer7 tileRenderer = new TileRenderer7();

    internal RenderVisitor(ReportBuilder3 builder, AuditRecord sessionInfo, ScanState2 rowSet)
    {
        // Only builder is checked. The context must exist before the next lines, which reach it
        // through GetContext.
        if (builder == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922771503));
        }

        SetContext(builder);
        GetContext().SetSessionInfo(sessionInfo);
        GetContext().SetRowSet(rowSet);
        shapeRenderer = new ShapeRenderer(rowSet);
    }

    internal string GetDisplayName()
    {
        return this.displayName;
    }

    internal void SetDisplayName(string value)
    {
        displayName = value;
    }

    internal IList<NamedHandle> GetChildren()
    {
        return GetContext().GetColumnList();
    }

    protected ReportBuilder3 GetContext()
    {
        return this.context;
    }

    private void SetContext(ReportBuilder3 value)
    {
        context = value;
    }

    public override void Add5(ToleranceValue a)
    {
        GetContext().__ne82eeff505f4d39a7d06fbbb(a.GetScale(), a.GetOffset());
        GetContext().UpdateActiveLevel(a.GetUnit());
    }

    public override void Remove5(ToleranceValue a)
    {
        GetContext().WriteFileList();
    }

    public override void Add4(VisitableNode2 a)
    {
        GetContext().GetPageBuilder().WriteEntity(a);
    }

    public override void Remove4(VisitableNode2 a)
    {
        GetContext().GetPageBuilder().WriteEnd(a);
    }

    public override void __ndef89a04178b3c0a136d8a93(TextShape a)
    {
        // && binds tighter than ||, so the text becomes a shape node when any of three conditions
        // holds. The first is bounds with a non-null eqyl() whose ancr() is nonzero. The second is
        // a location whose ancr() is nonzero. The third is no location or a transparent origin,
        // together with bounds having a non-null eqyl() and a non-transparent anchor.
        if (a.GetBounds() != null && a.GetBounds().eqyl() != null && a.GetBounds().eqyl().ancr() != 0
            || (a.GetLocation() != null && a.GetLocation().ancr() != 0
                || (a.GetLocation() == null || a.GetOrigin() == ArgbColor3.Transparent)
                   && (a.GetBounds() != null && a.GetBounds().eqyl() != null && a.GetAnchor() != ArgbColor3.Transparent)))
        {
            VisitableNode2 node = new VisitableNode2();
            ShapeGroup shapes = ShapeGroup.FromText(a.GetText(), a.GetFont(), a.GetLocation(), a.GetBounds(), 1f);
            node.SetNestedEntity(a.__n85d7affde94dbc39d11de3a6());
            // Without a current transform, the node starts from a new Transform2; otherwise it
            // starts from the result of ayos() on the shape's transform.
            if (a.GetCurrent() == null)
            {
                node.SetCurrent(new Transform2());
            }
            else
            {
                node.SetCurrent(a.GetCurrent().ayos());
            }

            // The Y passed to ayog is the position's Y less the font's dtzz(), so a Y of 50 with a
            // dtzz() of 12 gives 38.
            node.GetCurrent().ayog(a.GetOriginPoint().GetX(), a.GetPosition().GetY() - a.GetFont().dtzz(), MatrixOrder.Append);
            node.__n1a9b0bd862eb76e6276ccbde(a.GetValue());
            node.SetLabel(a.GetLabel());
            for (int i = 0; i < shapes.ChildCount(); i++)
            {
                node.AddChild(shapes[i]);
            }

            // Visiting the built node sends its children through this same visitor, and the return
            // keeps the text from also being written as a label.
            node.Visit(this);
            return;
        }

        GetContext().GetPageBuilder().WriteLabel(a, null);
    }

    public override void Add2(ShapeGroup a)
    {
        GetContext().GetPageBuilder().BeginGroup(a, null);
    }

    public override void Remove2(ShapeGroup a)
    {
        GetContext().GetPageBuilder().EndGroup(a);
    }

    public override void SetParent(BitmapTexture a)
    {
        // A null conversion result means nothing is written for this texture.
        a = a.ConvertForTarget(this, tileRenderer, false, GetContext().GetRowSet().GetDirty());
        if (a != null)
        {
            GetContext().GetPageBuilder().WriteTextElement(a, null);
        }
    }

    public override void VisitIxs(LayerReference a)
    {
        GetContext().AddRecordEntry(a);
    }

    public override void VisitBab(ModedLabel a)
    {
        GetContext().AddNumberedEntry(a);
    }

    public override void VisitBuf(TextBlock a)
    {
        // When baxf() is false, nothing is built or written for this block. The same gate guards
        // the four visits below.
        if (GetContext().GetRowSet().GetBuffer().baxf())
        {
            shapeRenderer.fjmh(a).Visit(this);
        }
    }

    public override void VisitTbs(ScaledItem2 a)
    {
        if (GetContext().GetRowSet().GetBuffer().baxf())
        {
            shapeRenderer.BuildTerminalShape(a).Visit(this);
        }
    }

    public override void VisitAbll(AxisLabelBlock a)
    {
        if (GetContext().GetRowSet().GetBuffer().baxf())
        {
            shapeRenderer.BuildConnectorShape(a).Visit(this);
        }
    }

    public override void VisitOju(VisitableObject a)
    {
        if (GetContext().GetRowSet().GetBuffer().baxf())
        {
            shapeRenderer.BuildCircleShape(a).Visit(this);
        }
    }

    public override void VisitIgr(FontLabel a)
    {
        if (GetContext().GetRowSet().GetBuffer().baxf())
        {
            shapeRenderer.BuildLabelShape(a).Visit(this);
        }
    }

    internal virtual void VisitNode(NodeBase5 a)
    {
        a.Visit(this);
    }

    internal virtual void FinishRendering()
    {
        GetContext().__n8573bcee44a948ded015e30e();
    }
}
