/// <summary>
/// Answers layout metric queries for a CodeSource from the settings of its primary render context,
/// and answers per-glyph values from drawables that the source looks up. GetX and GetWidth return
/// the bottom and top of the shared shape box. GetFlags caches a value derived from the matrix, and
/// Interpolate sums the drawable X values for a string.
/// </summary>
internal sealed class GlyphMetricsProvider : LayoutValueBase
{
    private CodeSource source;
    private uint flags;
    private object syncRoot = new object();

    internal GlyphMetricsProvider(CodeSource source)
    {
        this.source = source;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetX()
    {
        return this.GetShape().GetBottom();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetWidth()
    {
        return this.GetShape().GetTop();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BoundsBox GetShape()
    {
        return this.source.axdi().GetSettings().cvsb();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override AffineMatrix3 GetPoint()
    {
        if (this.source.axdi().GetSettings().cvrw() != null)
            return this.source.axdi().GetSettings().cvrw();
        return DefaultValues.DefaultMatrix;
    }

    public AffineMatrix3 ResolveTypeface(ValueObjectBase glyph)
    {
        // A UIntValue carries the index directly; any other glyph must be a Label, whose text the
        // source turns into an index.
        int index = glyph is UIntValue ? (int) ((UIntValue) glyph).GetValue() : this.source.axdp(((Label) glyph).GetText());
        RenderContext2 context = this.source.axdi();
        // When an alternate context array exists, aheh maps the index to a byte that selects one
        // entry; an out-of-range byte keeps the primary context.
        if (this.source.axdg() != null && this.source.axdg().Length != 0)
        {
            byte fontIndex = this.source.axdi().GetViewport().aheh(index);
            if ((int) fontIndex < this.source.axdg().Length)
                context = this.source.axdg()[(int) fontIndex];
        }
        // If the chosen context differs and its cvry is set, its cvrw is multiplied by the primary
        // cvrw when the primary cvry is also set.
        if (context != this.source.axdi() && context.GetSettings().cvry() != null)
        {
            if (this.source.axdi().GetSettings().cvry() != null)
                return context.GetSettings().cvrw().Multiply(this.source.axdi().GetSettings().cvrw());
            return context.GetSettings().cvrw();
        }
        return this.source.axdi().GetSettings().cvrw();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override uint GetFlags()
    {
        if ((int) this.flags == 0)
        {
            lock (this.syncRoot)
            {
                // Zero means not computed yet, so the check is repeated inside the lock before
                // writing. An M11 of 0.001 stores 1000, and 0.003 truncates to 333.
                if ((int) this.flags == 0)
                    this.flags = (uint) (1.0 / this.GetPoint().GetM11());
            }
        }
        return this.flags;
    }

    public override double GetOffset(ValueObjectBase glyph)
    {
        double offset = base.GetOffset(glyph);
        if (offset == 0.0)
        {
            Drawable drawable = this.source.aesh(glyph);
            if (drawable != null)
                return drawable.GetX();
        }
        return offset;
    }

    public override double Interpolate(string text, double size)
    {
        double total = 0.0;
        for (int index = 0; index < text.Length; ++index)
        {
            ValueObjectBase glyph = this.source.rwc().banc(text[index]);
            Drawable drawable = this.source.aesh(glyph);
            if (drawable != null)
                total += drawable.GetX();
        }
        // Values count per 1000 units: 500 and 600 at size 12 give 1100 * 12 / 1000 = 13.2.
        // Characters without a drawable add nothing.
        return total * size / 1000.0;
    }

    internal override int GetIndex(ValueObjectBase glyph)
    {
        UIntValue value = glyph as UIntValue;
        if (value != null)
            return value.GetValue().GetHashCode();
        return glyph.GetHashCode();
    }
}
