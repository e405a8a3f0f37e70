/*
 * Base for graphics settings that can render a raster image through GDI+. It stores transform,
 * compositing, interpolation, smoothing, text rendering, page unit, clip and anti-alias values.
 * RenderToBitmap copies the transform and four quality modes onto a Graphics made from the bitmap,
 * then calls RenderCore, which derived classes override. Render accepts only raster images.
 * Equality and hashing cover all eight stored values and require the same runtime type.
 */
using Aspose.PSD;
using Aspose.PSD.Extensions;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal abstract class RenderSettingsBase : IGraphicsSettings, IGraphicsRenderer
{
    /// <summary>
    /// Hashed as 0 when null. RenderToBitmap applies it only when ToGdiMatrix yields a non-null
    /// matrix.
    /// </summary>
    private Aspose.PSD.Matrix transform;

    private Aspose.PSD.CompositingQuality compositingQuality;

    private Aspose.PSD.InterpolationMode interpolationMode;

    private Aspose.PSD.SmoothingMode smoothingMode;

    private Aspose.PSD.TextRenderingHint textRenderingHint;

    private Aspose.PSD.GraphicsUnit pageUnit;

    private Aspose.PSD.Rectangle clip;

    private bool antiAlias;

    protected RenderSettingsBase()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.PSD.CompositingQuality GetCompositingQuality()
    {
        return this.compositingQuality;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetCompositingQuality(Aspose.PSD.CompositingQuality value)
    {
        this.compositingQuality = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.PSD.InterpolationMode GetInterpolation()
    {
        return this.interpolationMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetInterpolation(Aspose.PSD.InterpolationMode value)
    {
        this.interpolationMode = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.PSD.SmoothingMode GetSmoothing()
    {
        return this.smoothingMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSmoothing(Aspose.PSD.SmoothingMode value)
    {
        this.smoothingMode = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.PSD.TextRenderingHint GetTextRendering()
    {
        return this.textRenderingHint;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTextRendering(Aspose.PSD.TextRenderingHint value)
    {
        this.textRenderingHint = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.PSD.GraphicsUnit GetPageUnit()
    {
        return this.pageUnit;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPageUnit(Aspose.PSD.GraphicsUnit value)
    {
        this.pageUnit = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.PSD.Rectangle GetClip()
    {
        return this.clip;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetClip(Aspose.PSD.Rectangle value)
    {
        this.clip = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetAntiAlias()
    {
        return this.antiAlias;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetAntiAlias(bool value)
    {
        this.antiAlias = value;
    }

    public void SetSourceImage(Aspose.PSD.Image image)
    {
        object[] args = new object[] { this, image };
        // The work is delegated to the embedded resource host, with this object and the image as
        // arguments.
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    public void Render(Aspose.PSD.Image image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
    {
        RasterImage rasterImage = image as RasterImage;
        // A non-raster image raises ImageException before RenderCore is reached.
        if (rasterImage == null)
        {
            throw new Aspose.PSD.CoreExceptions.ImageException(StringTable.DecodeString(2109629295));
        }
        this.RenderCore(rasterImage, bitmap, graphics);
    }

    protected virtual void RenderToBitmap(RasterImage image, System.Drawing.Bitmap bitmap)
    {
        using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(bitmap))
        {
            System.Drawing.Drawing2D.Matrix gdiMatrix = this.transform.ToGdiMatrix();
            // A null GDI matrix leaves the Graphics with its default identity transform.
            if (gdiMatrix != null)
            {
                graphic.Transform = gdiMatrix;
            }
            // Each Aspose enum is cast straight to its System.Drawing counterpart, so the numeric
            // values of each pair must match. Page unit, clip and anti-alias are not applied here.
            graphic.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)this.smoothingMode;
            graphic.TextRenderingHint = (System.Drawing.Text.TextRenderingHint)this.textRenderingHint;
            graphic.CompositingQuality = (System.Drawing.Drawing2D.CompositingQuality)this.compositingQuality;
            graphic.InterpolationMode = (System.Drawing.Drawing2D.InterpolationMode)this.interpolationMode;
            // The Graphics is disposed when the using block ends, so RenderCore must not keep a
            // reference to it.
            this.RenderCore(image, bitmap, graphic);
        }
    }

    /// <summary>
    /// The default does nothing, and subclasses supply the drawing.
    /// </summary>
    protected virtual void RenderCore(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
    {
    }

    protected bool SettingsEquals(RenderSettingsBase other)
    {
        // Returns false as soon as any of the first seven values differs, and otherwise returns
        // whether anti-alias matches. The transform is compared with object.Equals, so two null
        // transforms count as equal.
        return (!object.Equals(this.transform, other.transform) || this.compositingQuality != other.compositingQuality || this.interpolationMode != other.interpolationMode || this.smoothingMode != other.smoothingMode || this.textRenderingHint != other.textRenderingHint || this.GetPageUnit() != other.GetPageUnit() || !this.GetClip().Equals(other.GetClip()) ? false : this.GetAntiAlias() == other.GetAntiAlias());
    }

    public override bool Equals(object obj)
    {
        if (System.Object.ReferenceEquals(null, obj))
        {
            return false;
        }
        if (System.Object.ReferenceEquals(this, obj))
        {
            return true;
        }
        // This requires an exact type match, so instances of two different subclasses never
        // compare equal, even with identical settings.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.SettingsEquals((RenderSettingsBase)obj);
    }

    public override int GetHashCode()
    {
        int hash = (this.transform != null ? this.transform.GetHashCode() : 0);
        // Combines the same eight values that SettingsEquals checks, multiplying by 397 before
        // each XOR, so settings that compare equal also hash equally.
        hash = (hash * 397) ^ (int)this.compositingQuality;
        hash = (hash * 397) ^ (int)this.interpolationMode;
        hash = (hash * 397) ^ (int)this.smoothingMode;
        hash = (hash * 397) ^ (int)this.textRenderingHint;
        hash = (hash * 397) ^ (int)this.GetPageUnit();
        hash = (hash * 397) ^ this.GetClip().GetHashCode();
        hash = (hash * 397) ^ this.GetAntiAlias().GetHashCode();
        return hash;
    }
}
