/// <summary>
/// Draws an object clipped to a path and, through that clip, the power-clip contents attached to
/// it. InitializeClip builds the path from the subclass's CreateClipPath and must run before
/// drawing or bounds updates; while the path is null both return without effect. Drawing passes the
/// path to bmhs, then renders the children listed for the object's clip id between bmhn/bmhm and
/// bmho.
/// </summary>
internal abstract class ClipGraphicObjectBase : CdrObjectRenderer
{
    private CompositeShape clipPath;
    protected abstract CompositeShape CreateClipPath(SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, CdrRenderContext context);
    internal void InitializeClip(SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, CdrRenderContext context)
    {
        clipPath = CreateClipPath(cdrObject, context);
    }

    internal override void DrawObject(CdrRenderContext context, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject)
    {
        if (clipPath == null)
        {
            return;
        }

        context.GetRasterization().bmhs(clipPath);
        // The cast throws InvalidCastException if the object is not a CdrGraphicObject.
        DrawPowerClipContents((SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject)cdrObject, context);
    }

    internal override void UpdateBoundsPixels(SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject graphicObject, CdrRenderContext context)
    {
        if (clipPath == null)
        {
            return;
        }

        graphicObject.BoundsInPixels = CdrPathHelpers.GetPathBounds(clipPath);
    }

    private void DrawPowerClipContents(SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject graphicObject, CdrRenderContext context)
    {
        SelneNo.FileFormats.Cdr.Objects.CdrListObjects clipObjects;
        SelneNo.FileFormats.Cdr.Objects.CdrObjectContainer container;
        CompositeShape path = clipPath;
        // A clip id of 0, or one missing from the power-clip table, means nothing to draw; both
        // checks run before any rasterizer state is changed, so nothing needs restoring.
        if (graphicObject.ClipId == 0)
        {
            return;
        }

        if (!context.GetPowerClips().ContainsKey(graphicObject.ClipId))
        {
            return;
        }

        // Saved here and put back at the end for documents of version 2200 or later, which render
        // the contents under a fresh TransformMatrix.
        TransformMatrix savedTransform = context.GetRasterization().bmhi().bonw();
        if (context.GetDocument().Version >= 2200)
        {
            context.GetRasterization().bmhj(new TransformMatrix());
        }

        context.GetRasterization().bmhn(null);
        context.GetRasterization().bmhm(path);
        clipObjects = context.GetPowerClips()[graphicObject.ClipId];
        if (clipObjects != null)
        {
            foreach (SelneNo.FileFormats.Cdr.Objects.CdrObject child in clipObjects.Childs)
            {
                container = child.Parent;
                // The renderer is built for the child's parent container and run with a new state
                // whose enabled flag is set.
                CdrObjectRenderer renderer = CdrObjectWrapperFactory.CreateWrapper(container);
                ToggleState3 state = new ToggleState3();
                state.SetEnabled(true);
                renderer.RenderTree(context, container, state);
            }
        }

        context.GetRasterization().bmho();
        if (context.GetDocument().Version >= 2200)
        {
            context.GetRasterization().bmhj(savedTransform);
        }
    }
}
