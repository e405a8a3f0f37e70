/*
 * Renders a CDR object tree depth-first. RenderTree first prepares each graphic object: it sets up
 * clipping when this renderer is a ClipGraphicObjectBase, computes pixel bounds, and sets the
 * rasterizer's fill brush. It then calls DrawObject, renders each child through a renderer from
 * CdrObjectWrapperFactory, and ends with EndDrawObject. Subclasses supply the two abstract drawing
 * steps. The rasterizer's brush is shared state that every graphic object overwrites.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

internal abstract class CdrObjectRenderer
{
    internal abstract void DrawObject(CdrRenderContext p0, CdrObject p1);

    internal abstract void EndDrawObject(CdrRenderContext p0, CdrObject p1);

    internal virtual void RenderTree(CdrRenderContext exprtMng, CdrObject currentElement, ToggleState3 props)
    {
        CdrGraphicObject graphicObject = currentElement as CdrGraphicObject;
        if (graphicObject != null)
        {
            if (this is ClipGraphicObjectBase)
            {
                ((ClipGraphicObjectBase)this).InitializeClip(currentElement, exprtMng);
            }

            // Bounds must be set first, because the fill brush below is sized from BoundsInPixels
            // after mapping through the rasterizer's bmhi transform.
            UpdateBoundsPixels(graphicObject, exprtMng);

            if (exprtMng.GetCurrentFill() != null)
            {
                RectangleF elementBounds = GeometryConverter2.FromDrawing(exprtMng.GetRasterization().bmhi().bono(GeometryConverter2.ToDrawing(graphicObject.BoundsInPixels)));
                BrushDescriptor fillBrush = CdrConversion.CreateFillBrush(exprtMng.GetCurrentFill(), elementBounds, exprtMng.GetRasterization().bmhi(), exprtMng.GetPageSettings());

                exprtMng.GetRasterization().bmhr(fillBrush);
            }
            else
            {
                // Clearing the brush stops a fill from an earlier object from carrying over to
                // this one.
                exprtMng.GetRasterization().bmhr(null);
            }
        }

        CdrObjectContainer containerNode = currentElement as CdrObjectContainer;
        if (containerNode != null)
        {
            if (!containerNode.Hidden || props.GetEnabled())
            {
                DrawObject(exprtMng, currentElement);
            }
        }
        else
        {
            DrawObject(exprtMng, currentElement);
        }

        // A hidden container and all of its subtree are skipped unless props is enabled.
        if (containerNode != null && (!containerNode.Hidden || props.GetEnabled())) // Export child nodes
        {
            for (int i = 0; i < containerNode.Childs.Count; i++)
            {
                CdrObject chDo = containerNode.Childs[i];
                // When no wrapper exists for a child, that child and everything below it are not
                // rendered.
                CdrObjectRenderer chExporter = CdrObjectWrapperFactory.CreateWrapper(chDo);
                chExporter?.RenderTree(exprtMng, chDo, props);
            }
        }

        // This runs for hidden containers too, even though DrawObject was skipped for them.
        EndDrawObject(exprtMng, currentElement);
    }

    internal virtual void UpdateBoundsPixels(CdrGraphicObject graphicObject, CdrRenderContext exportEngine)
    {
        // The rectangle is anchored at the origin with a negated height. For example, 30 by 50
        // pixels becomes (0, 0, 30, -50).
        graphicObject.BoundsInPixels = new RectangleF(
            0f,
            0f,
            CdrConversion.ToPixelUnits(graphicObject.Width),
            -CdrConversion.ToPixelUnits(graphicObject.Height));
    }
}
