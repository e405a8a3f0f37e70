/*
 * Exposes the text and raw bytes of the image data held by a shape's drawing element. The data is
 * reached through a ChildNode4, taken from a CachedFlagNode's target or from a
 * DrawingElementBase's format. Getters return null or false when no node exists. Only the bytes
 * setter creates a missing node, and it also copies the bytes into the shape's format holder as
 * attribute 4102 whenever that holder can take an image.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeImageAdapter : ICustomProperties
{
    private readonly ShapeBase ownerShape;

    public ShapeImageAdapter(ShapeBase shape)
    {
        ownerShape = shape;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Text()
    {
        ChildNode4 node = GetNode();
        if (node == null)
        {
            return null;
        }
        return node.GetImageData().GetText();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Text(string value)
    {
        ChildNode4 node = GetNode();
        if (node == null)
        {
            return;
        }
        node.GetImageData().SetText(value);
    }

    /// <summary>
    /// Gets image raw data.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] ImageBytes()
    {
        ChildNode4 node = GetNode();
        if (node == null)
        {
            return null;
        }
        return node.GetImageData().GetBytes();
    }

    /// <summary>
    /// Sets embedded image raw data.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void ImageBytes(byte[] value)
    {
        ChildNode4 node = GetOrCreateNode();
        if (node != null)
        {
            node.GetImageData().SetBytes(value);
        }

        // This runs whether or not a node was found or created, so the format holder can receive
        // the bytes even when the drawing element has neither supported type.
        if (ownerShape.GetFormatHolder() != null && ownerShape.GetFormatHolder().CanHaveImage)
        {
            ownerShape.GetFormatHolder().SetShapeAttr(4102, ImageConverter2.ToImageData(value));
        }
    }

    /// <summary>
    /// True if the image raw data is available.
    /// </summary>
    bool ICustomProperties.HasContent
    {
        get
        {
            ChildNode4 node = GetNode();
            // A node whose image data is missing counts the same as having no node at all.
            if (node == null || node.GetImageData() == null)
            {
                return false;
            }
            return node.GetImageData().HasData();
        }
    }

    private ChildNode4 GetNode()
    {
        // A CachedFlagNode is checked first and its target is returned even when that is null, so
        // the DrawingElementBase branch is reached only for other element types.
        CachedFlagNode cached = ownerShape.GetDrawingElement() as CachedFlagNode;
        if (cached != null)
        {
            return cached.GetTarget();
        }
        DrawingElementBase element = ownerShape.GetDrawingElement() as DrawingElementBase;
        if (element != null)
        {
            // A format that is not a ChildNode4 yields null.
            return element.Format() as ChildNode4;
        }
        return null;
    }

    private ChildNode4 GetOrCreateNode()
    {
        ChildNode4 result = GetNode();
        if (result != null)
        {
            return result;
        }
        CachedFlagNode cached = ownerShape.GetDrawingElement() as CachedFlagNode;
        if (cached != null)
        {
            cached.SetTarget(new ChildNode4());
        }
        DrawingElementBase element = ownerShape.GetDrawingElement() as DrawingElementBase;
        if (element != null)
        {
            element.Format(new ChildNode4());
        }
        // Re-reading through GetNode returns the node as the element now stores it, and gives null
        // when the drawing element is neither supported type.
        return GetNode();
    }
}
