/*
 * Presents a ShapeBase through the ShapeDrawingBase members, forwarding most queries to the shape.
 * The size is cached in dtfe at construction and read back after dtff() runs, while SetContext
 * stores the linked shape in dtfd. Chart and SmartArt checks require the node to be a Shape. The
 * collapsed, visible and group answers are constants.
 */
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Adapts a shape node for drawing.
/// </summary>
internal sealed class ShapeAdapter2 : ShapeDrawingBase
{
    private readonly ShapeBase shape;

    /// <summary>
    /// Constructor for shape based solution.
    /// </summary>
    internal ShapeAdapter2(ShapeBase shapeBase) 
    {
        shape = shapeBase;
        // Width and Height are narrowed from double to float here, and the properties widen them
        // back to double.
        dtfe = new SizeF((float)shapeBase.Width, (float)shapeBase.Height);
    }

    /// <summary>
    /// Sets the layout context.
    /// </summary>
    internal override void SetContext(LinkedShape linkedShape)
    {
        dtfd = linkedShape;
    }

    /// <summary>
    /// Gets the width of the image.
    /// </summary>
    internal override double Width
    {
        get 
        {
            // dtff() runs before every read, so any change it makes to the cached size is seen by
            // the caller.
            dtff();
            return dtfe.Width; 
        }
    }

    /// <summary>
    /// Gets the height of the image.
    /// </summary>
    internal override double Height
    {
        get 
        {
            dtff();
            return dtfe.Height;
        }
    }

    internal override Node GetSourceNode()
    {
        return shape;
    }

    /// <summary>
    /// True if the shape is inline.
    /// </summary>
    internal override bool IsInline
    {
        get
        {
            // Inline is judged from the wrap type reached through fepd().ednh(), not from the
            // WrapType property that GetWrapType returns.
            return shape.fepd().ednh() == WrapType.Inline;
        }
    }

    internal override bool IsImage()
    {
        return shape.IsImage;
    }

    internal override bool IsFloating
    {
        get
        {
            return ShapeDrawingBase.dtff(shape);
        }
    }

    internal override bool HasTitle()
    {
        TextFrameShape autoShape = shape.feqj();
        // True only when feqj returns a text frame and that frame reports IsWrapNone.
        return autoShape != null && autoShape.IsWrapNone();
    }

    internal override bool IsHidden()
    {
        return shape.Hidden;
    }

    internal override string GetHRef()
    {
        return shape.HRef;
    }

    internal override string GetTarget()
    {
        return shape.Target;
    }

    internal override string GetScreenTip()
    {
        return shape.ScreenTip;
    }

    internal override bool IsReadOnly()
    {
        return shape.fcnz();
    }

    internal override bool IsCollapsed()
    {
        return false;
    }

    internal override bool IsVisible()
    {
        // Always true; the hidden state is reported separately by IsHidden.
        return true;
    }

    internal override bool IsGroup()
    {
        return false;
    }

    internal override bool HasChart()
    {
        // A ShapeBase that is not a Shape reports false.
        Shape asShape = shape as Shape;
        if (asShape == null)
            return false;

        return asShape.HasChart;
    }

    internal override bool HasSmartArt()
    {
        Shape asShape = shape as Shape;
        if (asShape == null)
            return false;

        return asShape.HasSmartArt;
    }

    internal override WrapType GetWrapType()
    {
        return shape.WrapType;
    }
}
