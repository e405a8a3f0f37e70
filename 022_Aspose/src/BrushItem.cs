using System.Drawing;
using Aspose.PSD.Extensions;

/// <summary>
/// Fill settings that render through a single brush.
/// </summary>
internal abstract class BrushItem : RenderSettingsBase
{
    private Aspose.PSD.Brush brush;

    protected BrushItem()
    {
    }

    /// <summary>  
    /// Convenience method for retrieving the corresponding <see cref="Aspose.PSD.Brush"/> instance.  
    /// </summary>
    public Aspose.PSD.Brush GetBrush()
    {
        return brush;
    }

    public void SetBrush(Aspose.PSD.Brush a)
    {
        brush = a;
    }

    public override bool Equals(object obj)
    {
        if (object.ReferenceEquals(null, obj))
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        // Exact runtime types must match, so instances of different derived classes never compare
        // equal, even with equal settings.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return IsEqualTo((BrushItem)obj);
    }

    /// <summary>  
    /// Computes the hash code for this instance.  
    /// </summary>
    /// <returns>The hash code for this fill settings instance.</returns>  
    public override int GetHashCode()
    {
        // A null brush contributes 0. This stays consistent with Equals, which compares the base
        // settings and the brush.
        return base.GetHashCode() * 397 ^ (this.brush != null ? this.brush.GetHashCode() : 0);
    }
    #region Protected methods
    /// <summary>  
    /// Method that initiates rendering of this fill settings instance.  
    /// </summary>
    protected override sealed void RenderCore(Aspose.PSD.RasterImage image, Bitmap imageBuffer, Graphics graph)
    {
        // A new GDI brush is made for each render and disposed when DrawWithBrush returns, so
        // implementations must not keep it.
        using (System.Drawing.Brush brush = this.brush.ToGdiBrush())
        {
            DrawWithBrush(image, imageBuffer, graph, brush);
        }
    }
    /// <summary>  
    /// Template method that derived classes should implement to perform the actual rendering operations of this fill settings instance.  
    /// </summary>
    /// <param name="image">The raster image to which fill settings will be applied.</param>  
    /// <param name="imageBuffer">The temporal buffer into which actual operations will be performed.</param>  
    /// <param name="graph">The graphic utility. <para>Note that this parameter is optional - it may be <c>null</c>.</para></param>  
    /// <param name="brush">The initialized brush object that should be used to perform actual operations.</param>  
    protected abstract void DrawWithBrush(Aspose.PSD.RasterImage image, Bitmap imageBuffer, Graphics graph, System.Drawing.Brush brush);
    /// <summary>  
    /// Compares this instance against the specified instance and indicates whether those instances are equal.  
    /// </summary>
    /// <param name="other">The instance with which to compare this instance.</param>  
    /// <returns><c>true</c> if this instance and the specified instance are equal; otherwise <c>false</c>.</returns>  
    protected bool IsEqualTo(BrushItem other)
    {
        // object.Equals treats two null brushes as equal.
        return SettingsEquals(other) && object.Equals(this.brush, other.brush);
    }
    #endregion
}
