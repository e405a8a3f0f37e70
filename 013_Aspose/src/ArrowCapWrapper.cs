/// <summary>
/// Wraps an AdjustableArrowCap held in the inherited customLineCap field. Each accessor casts that
/// field back to AdjustableArrowCap and reads or writes one property. Equality and hashing are
/// delegated to the wrapped cap, so two wrappers compare equal when their caps do.
/// </summary>
internal sealed class ArrowCapWrapper : CustomLineCapHolder
{
    public ArrowCapWrapper(float width, float height)
    {
        this.customLineCap = new Aspose.Drawing.Drawing2D.AdjustableArrowCap(width, height);
    }
    
    public ArrowCapWrapper(float width, float height, bool isFilled)
    {
        this.customLineCap = new Aspose.Drawing.Drawing2D.AdjustableArrowCap(width, height, isFilled);
    }
    
    public Aspose.Drawing.Drawing2D.AdjustableArrowCap GetCustomLineCap()
    {
        return ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap));
    }
    
    public bool GetFilled()
    {
        return ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).Filled;
    }
    
    public void SetFilled(bool filled)
    {
        ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).Filled = filled;
    }
    
    public float GetHeight()
    {
        return ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).Height;
    }
    
    /// <summary>
    /// The parameter is written to the cap's Height, the same property GetHeight reads.
    /// </summary>
    public void SetBaseInset(float height)
    {
        ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).Height = height;
    }
    
    /// <summary>
    /// The value returned here is the cap's MiddleInset, and SetWidthScale writes that same
    /// property.
    /// </summary>
    public float GetWidthScale()
    {
        return ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).MiddleInset;
    }
    
    public void SetWidthScale(float middleInset)
    {
        ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).MiddleInset = middleInset;
    }
    
    public float GetWidth()
    {
        return ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).Width;
    }
    
    public void SetWidth(float width)
    {
        ((Aspose.Drawing.Drawing2D.AdjustableArrowCap)(this.customLineCap)).Width = width;
    }
    
    public override string ToString()
    {
        // Arguments go to the format string in a fixed order: filled flag, height, middle inset,
        // width.
        return string.Format(StringTable.d(2013523799), new object[] {
                    this.GetFilled(),
                    this.GetHeight(),
                    this.GetWidthScale(),
                    this.GetWidth()});
    }
    
    protected bool EqualsArrowCap(ArrowCapWrapper other)
    {
        // Equals has already ruled out null and a different runtime type before calling this, so
        // other is not null-checked here.
        return this.customLineCap.Equals(other.customLineCap);
    }
    
    public override bool Equals(object obj)
    {
        if ((obj == null))
        {
            return false;
        }
        if ((this == obj))
        {
            return true;
        }
        // The runtime types must match exactly, not just be assignable.
        if ((obj.GetType() != this.GetType()))
        {
            return false;
        }
        return this.EqualsArrowCap(((ArrowCapWrapper)(obj)));
    }
    
    public override int GetHashCode()
    {
        return this.customLineCap.GetHashCode();
    }
}
