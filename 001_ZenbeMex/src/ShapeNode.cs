/// <summary>
/// Picture fill that renders image bytes with optional clipping, resolution override, scale and rotation.
/// </summary>
internal sealed class ShapeNode : FillFormat
{
    public ShapeNode()
    {
    }

    /// <summary>
    /// Without image bytes, a transparent solid brush is returned. Otherwise the steps run in a
    /// fixed order: effects are rendered, the image info is read and given the flags resolution,
    /// clipping and the outline transform are applied, and rotation is added last, only when the
    /// fill is visible. The info must be set before ApplyImage, because clipping reads it.
    /// </summary>
    internal override Brush CreateBrush(DrawingObject drawingObject)
    {
        byte[] imageBytes = GetContent().GetImageBytes();
        if (imageBytes == null)
        {
            return new SolidBrush(ColorValue.Transparent);
        }
        GraphicsContext context = new GraphicsContext(imageBytes);
        GetRenderer().Render(context, drawingObject, GetContent().GetEffects());
        mImageInfo = BytesHelper.GetImageInfo(imageBytes);
        mImageInfo = ApplyResolution(mImageInfo);
        ApplyImage(context, drawingObject, imageBytes);
        if (GetIsVisible())
        {
            ApplyRotation(context, drawingObject);
        }
        return context;
    }

    /// <summary>
    /// Copies the flags, the visibility, and the matrix, outline and content through their Clone
    /// methods. The renderer and the computed image info are not copied, so the clone uses a
    /// default renderer and has no image info until its own CreateBrush runs.
    /// </summary>
    internal override FillFormat Clone()
    {
        ShapeNode clone = new ShapeNode();
        clone.SetFlags(GetFlags());
        clone.SetIsVisible(GetIsVisible());
        if (mMatrix != null)
        {
            clone.mMatrix = mMatrix.Clone();
        }
        if (mOutline != null)
        {
            clone.mOutline = mOutline.Clone();
        }
        if (mContent != null)
        {
            clone.mContent = mContent.Clone();
        }
        return clone;
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        ShapeNode other = (ShapeNode)obj;
        // Comparing through the getters creates a default matrix, outline or content on either
        // object when one is missing.
        return other.GetFlags() == GetFlags() &&
            other.GetIsVisible() == GetIsVisible() &&
            object.Equals(other.GetMatrix(), GetMatrix()) &&
            object.Equals(other.GetOutline(), GetOutline()) &&
            object.Equals(other.GetContent(), GetContent());
    }

    public override int GetHashCode()
    {
        // XORs the base hash with the same fields that Equals compares.
        int hash = base.GetHashCode();
        hash ^= GetFlags().GetHashCode();
        hash ^= GetIsVisible().GetHashCode();
        if (GetMatrix() != null)
        {
            hash ^= GetMatrix().GetHashCode();
        }
        if (GetOutline() != null)
        {
            hash ^= GetOutline().GetHashCode();
        }
        if (GetContent() != null)
        {
            hash ^= GetContent().GetHashCode();
        }
        return hash;
    }

    public override double GetScale()
    {
        // Uses the last scale effect in the content's effect list, or 1 when there is none.
        ScaleEffect effect = FindScaleEffect();
        if (effect != null)
        {
            return effect.GetScale();
        }
        return 1d;
    }

    public override void SetScale(double value)
    {
        ScaleEffect effect = FindScaleEffect();
        // With no scale effect yet, a new one is appended to the content's effects before its
        // value is set; otherwise the last existing one is changed.
        if (effect == null)
        {
            effect = new ScaleEffect();
            GetContent().GetEffects().Add(effect);
        }
        effect.SetScale(value);
    }

    public override bool GetIsVisible()
    {
        return mIsVisible;
    }

    public override void SetIsVisible(bool value)
    {
        mIsVisible = value;
    }

    public override byte[] RawBytes
    {
        get { return GetContent().GetImageBytes(); }
    }

    internal ImageInfo3 GetCanvas()
    {
        // Holds the info computed by the latest CreateBrush call and is null before the first
        // call.
        return mImageInfo;
    }

    public override FillKind GetKind()
    {
        // Reads the field directly, so asking for the kind never creates a default outline.
        if (mOutline == null || mOutline.Kind() == FillKind.Plain)
        {
            return FillKind.Plain;
        }
        return FillKind.Textured;
    }

    internal override ColorValue GetColor(DrawingObject drawingObject)
    {
        return ColorValue.Empty;
    }

    internal override Weekday GetWeekday()
    {
        return Weekday.Sunday;
    }

    internal System.Drawing.RectangleF GetLayoutRect()
    {
        // The image rectangle in the image's own units, mapped through the matrix.
        System.Drawing.RectangleF rect = new System.Drawing.RectangleF(0f, 0f, (float)mImageInfo.GetWidth(), (float)mImageInfo.GetHeight());
        return GetMatrix().ApplyTo(rect);
    }

    private void ApplyImage(GraphicsContext context, DrawingObject drawingObject, byte[] imageBytes)
    {
        ApplyClip(context);
        GetOutline().ApplyTransform(context, drawingObject, mImageInfo);
    }

    private void ApplyClip(GraphicsContext context)
    {
        // A zero matrix means no cropping: the whole image becomes the source and no extra mapping
        // is added.
        if (GetMatrix().IsZero())
        {
            context.SetSourceRect(new System.Drawing.RectangleF(0f, 0f, (float)mImageInfo.GetWidth(), (float)mImageInfo.GetHeight()));
            return;
        }
        System.Drawing.RectangleF layoutRect = GetLayoutRect();
        context.SetSourceRect(ClampToImage(layoutRect));
        // Maps the cropping rectangle onto the target rectangle and appends that mapping after any
        // transform already in the context.
        TransformMatrix mapping = TransformMatrix.CreateMapping(layoutRect, context.GetTargetRect());
        context.GetTransform().Multiply(mapping, System.Drawing.Drawing2D.MatrixOrder.Append);
    }

    private System.Drawing.RectangleF ClampToImage(System.Drawing.RectangleF rect)
    {
        // Clamps to the pixel size; for example, a rectangle from (-10, 5) to (120, 80) on a 100
        // by 60 pixel image becomes (0, 5) to (100, 60).
        float left = rect.Left < 0f ? 0f : rect.Left;
        float right = rect.Right > mImageInfo.GetPixelWidth() ? mImageInfo.GetPixelWidth() : rect.Right;
        float top = rect.Top < 0f ? 0f : rect.Top;
        float bottom = rect.Bottom > mImageInfo.GetPixelHeight() ? mImageInfo.GetPixelHeight() : rect.Bottom;
        return System.Drawing.RectangleF.FromLTRB(left, top, right, bottom);
    }

    private ImageInfo3 ApplyResolution(ImageInfo3 info)
    {
        // Zero flags keep the image's own info. Any other value is passed as both of the last two
        // arguments, and the type, format and pixel size stay the same.
        if (GetFlags() == 0u)
        {
            return info;
        }
        return ImageInfo3.Create(info.GetImageType(), info.GetPixelFormat(), info.GetPixelWidth(), info.GetPixelHeight(), (double)GetFlags(), (double)GetFlags());
    }

    private ScaleEffect FindScaleEffect()
    {
        ScaleEffect effect = null;
        // Searches from the end, so the last scale effect in the list wins.
        for (int i = GetContent().GetEffects().Count - 1; i >= 0; i--)
        {
            if (GetContent().GetEffects()[i].GetEffectType() == ImageEffectType.Scale)
            {
                effect = (ScaleEffect)GetContent().GetEffects()[i];
                break;
            }
        }
        return effect;
    }

    private static void ApplyRotation(GraphicsContext context, DrawingObject drawingObject)
    {
        // Rotates about the centre of the drawing object's size; appending places the rotation
        // after the clip mapping.
        System.Drawing.PointF center = new System.Drawing.PointF(drawingObject.GetSize().Width / 2f, drawingObject.GetSize().Height / 2f);
        TransformMatrix rotation = ShapeTransformHelper.GetRotationMatrix(drawingObject, center);
        context.GetTransform().Multiply(rotation, System.Drawing.Drawing2D.MatrixOrder.Append);
    }

    [ZenbeMex.XAttr.StateAccessor]
    internal ImageData GetContent()
    {
        // Created on first access, so this getter never returns null, even after SetContent(null).
        if (mContent == null)
        {
            mContent = new ImageData();
        }
        return mContent;
    }

    internal void SetContent(ImageData value)
    {
        mContent = value;
    }

    internal uint GetFlags()
    {
        return mFlags;
    }

    internal void SetFlags(uint value)
    {
        mFlags = value;
    }

    [ZenbeMex.XAttr.StateAccessor]
    internal Margins GetMatrix()
    {
        if (mMatrix == null)
        {
            mMatrix = new Margins();
        }
        return mMatrix;
    }

    internal void SetMatrix(Margins value)
    {
        mMatrix = value;
    }

    [ZenbeMex.XAttr.StateAccessor]
    internal IFill GetOutline()
    {
        if (mOutline == null)
        {
            mOutline = new ShapeFill();
        }
        return mOutline;
    }

    internal void SetOutline(IFill value)
    {
        mOutline = value;
    }

    internal IImageRenderer GetRenderer()
    {
        if (mRenderer == null)
        {
            mRenderer = new DefaultImageRenderer();
        }
        return mRenderer;
    }

    internal void SetRenderer(IImageRenderer value)
    {
        mRenderer = value;
    }

    internal override ZenbeMex.Shading GetShading(DrawingObject drawingObject)
    {
        return ShadingFactory.GetShading(ColorValue.Transparent);
    }

    [ZenbeMex.XAttr.StateField]
    private ImageData mContent;
    [ZenbeMex.XAttr.StateField]
    private IFill mOutline;
    private uint mFlags;
    private ImageInfo3 mImageInfo;
    private IImageRenderer mRenderer;
    /// <summary>
    /// Visible by default, so a new fill applies rotation unless it is hidden.
    /// </summary>
    private bool mIsVisible = true;
    [ZenbeMex.XAttr.StateField]
    private Margins mMatrix = new Margins();
}
