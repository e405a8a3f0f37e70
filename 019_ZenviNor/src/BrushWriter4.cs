/*
 * Writes a fill brush to the layer renderer of a shared render context as one element, with
 * attributes and nested child elements. WriteBrush picks a writer from the brush's kind and casts
 * the brush straight to the matching fill type, so it relies on GetKind agreeing with the brush's
 * runtime type. Each private writer opens one element, writes its attributes, may write nested
 * lists, and closes the element; start and end calls must stay balanced. The texture writer also
 * registers pixel data with the context's scope. All element and attribute names come from
 * ResourceStrings2 lookups.
 */
#nullable disable
using System;
using System.Text;

internal sealed class BrushWriter4
{
    /// <summary>
    /// Source of both the layer renderer that receives all output and the scope that holds
    /// registered images.
    /// </summary>
    private StreamRenderContext context;

    /// <summary>
    /// The context is stored without a null check, so a null context fails only on the first write.
    /// </summary>
    public BrushWriter4(StreamRenderContext context)
    {
        this.context = context;
    }

    public void WriteBrush(Brush3 brush)
    {
        switch (brush.GetKind())
        {
            case BrushType3.Solid:
                WriteSolid((SolidFill)brush);
                break;
            case BrushType3.Texture:
                WriteTexture((TextureData)brush);
                break;
            case BrushType3.Hatch:
                WriteHatch((HatchEntityAdapter)brush);
                break;
            case BrushType3.LinearGradient:
                WriteLinearGradient((LinearGradientFill)brush);
                break;
            case BrushType3.PathGradient:
                WritePathGradient((PathGradientFill)brush);
                break;
            default:
                // Any kind other than the five handled here throws, with its message taken from
                // the string table.
                throw new NotSupportedException(ResourceStrings2.GetString(-922779687));
        }
    }

    /// <summary>
    /// A solid fill becomes a single element with one attribute, taken from GetShape, and no
    /// children.
    /// </summary>
    private void WriteSolid(SolidFill fill)
    {
        context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774649));
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923395569), fill.GetShape());
        context.GetLayerRenderer().WriteEndElement();
    }

    private void WriteTexture(TextureData texture)
    {
        context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774634));
        // The pixel data goes to the context's scope, and only the integer index returned by
        // RegisterImage is written into this element.
        int imageIndex = context.GetScope().RegisterImage(texture.GetPixelData());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775101), imageIndex);
        // A null transform is left out entirely rather than written as an empty attribute.
        if (texture.GetTransform() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923394618), texture.GetTransform());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774710), texture.GetOwner());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923395238), texture.GetMinimumValue());
        // This value is written as a child element, after all of the texture's attributes.
        context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922774693), texture.GetSampleFormat());
        // A null list writes no wrapper element, and an empty list writes an empty wrapper.
        // Otherwise each entry becomes one child element carrying a single value attribute.
        if (texture.GetMipLevels() != null)
        {
            context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774741));
            foreach (var color in texture.GetMipLevels())
            {
                context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-923395569));
                context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922771689), color);
                context.GetLayerRenderer().WriteEndElement();
            }
            context.GetLayerRenderer().WriteEndElement();
        }
        context.GetLayerRenderer().WriteEndElement();
    }

    /// <summary>
    /// All three hatch attributes are written every time, with no null checks.
    /// </summary>
    private void WriteHatch(HatchEntityAdapter hatch)
    {
        context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774685));
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774724), hatch.GetPrimaryBoundary());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774762), hatch.GetSecondaryBoundary());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774304), hatch.GetPattern());
        context.GetLayerRenderer().WriteEndElement();
    }

    /// <summary>
    /// The angle, reversed flag, owner and bounds are always written. Offsets, scales, end and
    /// start colours, and the transform are written only when they are non-null, and the segment
    /// list only when it exists.
    /// </summary>
    private void WriteLinearGradient(LinearGradientFill gradient)
    {
        context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922777241));
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774321), gradient.GetAngle());
        if (gradient.GetOffsets() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774396), gradient.GetOffsets());
        if (gradient.GetScales() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774383), gradient.GetScales());
        if (gradient.GetEndColor() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774349), gradient.GetEndColor());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774317), gradient.IsReversed());
        if (gradient.GetStartColor() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774364), gradient.GetStartColor());
        if (gradient.GetTransform() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923394618), gradient.GetTransform());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774710), gradient.GetOwner());
        context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922774273), gradient.GetBounds());
        if (gradient.GetSegments() != null)
        {
            context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774420));
            foreach (var item in gradient.GetSegments())
            {
                // The same string id names solid elements, list entries and the units attribute
                // below, so changing that table entry renames all of them at once.
                context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-923395569));
                context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923395569), item.GetUnits());
                context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923352593), item.GetScale());
                context.GetLayerRenderer().WriteEndElement();
            }
            context.GetLayerRenderer().WriteEndElement();
        }
        context.GetLayerRenderer().WriteEndElement();
    }

    /// <summary>
    /// Same layout as the linear writer, without the angle, reversed flag and start and end
    /// colours. It adds a centre colour, focus point, bounds rectangle, surround colour list and
    /// optional path data.
    /// </summary>
    private void WritePathGradient(PathGradientFill gradient)
    {
        context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774670));
        if (gradient.GetOffsets() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774396), gradient.GetOffsets());
        if (gradient.GetScales() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774383), gradient.GetScales());
        if (gradient.GetTransform() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923394618), gradient.GetTransform());
        context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774710), gradient.GetOwner());
        if (gradient.GetCenterColor() != null)
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774448), gradient.GetCenterColor());
        // The focus point and bounds rectangle are always written as child elements, whether or
        // not the optional values before them were written.
        context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922774462), gradient.GetFocusPoint());
        context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922774471), gradient.GetBoundsRect());
        if (gradient.GetSegments() != null)
        {
            context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774420));
            foreach (var item in gradient.GetSegments())
            {
                context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-923395569));
                context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923395569), item.GetUnits());
                context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923352593), item.GetScale());
                context.GetLayerRenderer().WriteEndElement();
            }
            context.GetLayerRenderer().WriteEndElement();
        }
        // Built like the texture's mip level list: a wrapper element, then one child element per
        // colour with a single attribute.
        if (gradient.GetSurroundColors() != null)
        {
            context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-922774482));
            foreach (var color in gradient.GetSurroundColors())
            {
                context.GetLayerRenderer().WriteStartElement(ResourceStrings2.GetString(-923395569));
                context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922771689), color);
                context.GetLayerRenderer().WriteEndElement();
            }
            context.GetLayerRenderer().WriteEndElement();
        }
        // The path data is written only when present and is the last child before the element
        // closes.
        if (gradient.GetPathData() != null)
            context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922775602), gradient.GetPathData());
        context.GetLayerRenderer().WriteEndElement();
    }
}
