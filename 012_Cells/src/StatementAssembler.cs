/// <summary>
/// Holds a fill node, an optional target entry and a flag, and applies them to several destination
/// types through the Assemble overloads. Each overload copies the node into the destination's
/// format node and attaches the target when one is set. The overloads for styles, element specs and
/// array formulas also pass the flag.
/// </summary>
internal sealed class StatementAssembler
{
    private CellFormat8 node;

    /// <summary>
    /// Stays null until a caller sets it, and while it is null AttachTarget does nothing.
    /// </summary>
    internal PixelEntry target;

    internal bool Flag;

    internal StatementAssembler(ChartItem item, object tag)
    {
        this.node = new CellFormat8(item, tag);
    }

    internal CellFormat8 GetNode()
    {
        return this.node;
    }

    internal void SetNode(CellFormat8 value)
    {
        this.node = value;
    }

    internal AccessKind GetKind()
    {
        return this.node.GetKind();
    }

    internal void SetKind(AccessKind kind)
    {
        this.node.bntk(kind);
    }

    /// <summary>
    /// Always copies the kind, but copies fill data only for AccessKind.Custom. Any fill kind other
    /// than Gradient, Pattern or Texture is written as Solid. Each copy call receives a null
    /// context.
    /// </summary>
    private void CopyNodeTo(CellFormat8 other)
    {
        CopyContext context = null;
        other.bntk(this.node.GetKind());
        if (this.node.GetKind() == AccessKind.Custom)
        {
            if (this.node.GetFormat().aaam() == FillKind2.Gradient)
            {
                other.GetFormat().aaah(FillKind2.Gradient);
                other.GetFormat().aaar().aezr(this.node.GetFormat().aaar(), context);
            }
            else
            {
                if (this.node.GetFormat().aaam() == FillKind2.Pattern)
                {
                    other.GetFormat().aaah(FillKind2.Pattern);
                    other.GetFormat().aaau().vuq(this.node.GetFormat().aaau(), context);
                }
                else
                {
                    if (this.node.GetFormat().aaam() == FillKind2.Texture)
                    {
                        other.GetFormat().aaah(FillKind2.Texture);
                        other.GetFormat().aaas().bchn(this.node.GetFormat().aaas(), context);
                    }
                    else
                    {
                        other.GetFormat().aaah(FillKind2.Solid);
                        other.GetFormat().aaat().ajjm(this.node.GetFormat().aaat(), context);
                    }
                }
            }
        }
    }

    internal void Assemble(CellStyle2 style)
    {
        this.CopyNodeTo(style.kfy());
        this.AttachTarget(style.kfw());
        style.kgp(this.Flag);
    }

    internal void Assemble(ElementSpec spec)
    {
        this.CopyNodeTo(spec.avus());
        this.AttachTarget(spec.avuu());
        spec.avup(this.Flag);
    }

    internal void Assemble(ArrayFormula formula)
    {
        this.CopyNodeTo(formula.aopm());
        this.AttachTarget(formula.aopk());
        formula.aopc(this.Flag);
    }

    /// <summary>
    /// Here the block itself is the node destination, and no flag is passed.
    /// </summary>
    internal void Assemble(ResultBlock block)
    {
        this.CopyNodeTo(block);
        this.AttachTarget(block.bxqv());
    }

    internal void Assemble(auq source, Workbook workbook)
    {
        this.CopyNodeTo(source.vry());
        this.AttachTarget(source.vrx());
    }

    internal void AttachTarget(PixelEntry entry)
    {
        if (this.target != null)
        {
            entry.auzb(this.target, (CopyContext)null);
        }
    }

    /// <summary>
    /// As with the ResultBlock overload, no flag is applied here.
    /// </summary>
    internal void Assemble(SheetContext context)
    {
        this.CopyNodeTo(context.Layout());
        this.AttachTarget(context.Formats());
    }
}
