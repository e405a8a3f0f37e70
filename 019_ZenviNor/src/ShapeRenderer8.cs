/*
 * Renders canvas content through a chain of graphics settings and records the resulting transform
 * on a view state. SetBounds picks a rasterizer from the canvas's root owner and the license
 * state. When every setting is a PipelineStep it runs one 1×1 pass with no pixels; otherwise a
 * shared RenderCache renders the bounds through a RenderPass. The pass builds a bitmap for a
 * region, replays each setting onto it through a RenderBridge, and writes the final transform and
 * pen back to the view state.
 */
using System;
using System.Collections.Generic;

internal sealed class ShapeRenderer8 : IBoundsAware
{
    private readonly RasterCanvas canvas;
    private readonly ICollection<IGraphicsSettings> settings;
    private ViewState viewState;

    public ShapeRenderer8(RasterCanvas canvas, ICollection<IGraphicsSettings> settings, ViewState viewState)
    {
        if (canvas == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751780));

        if (settings == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751839));

        this.canvas = canvas;
        this.settings = settings;
        this.SetTransform(viewState);
    }

    public ViewState Transform()
    {
        return this.viewState;
    }

    public void SetTransform(ViewState value)
    {
        this.viewState = value;
    }

    public void SetBounds(ZenviNor.Rectangle bounds)
    {
        ByteFlags rootOwner = HierarchyHelper.GetRootOwner(this.canvas);

        RasterTileBase rasterizer;

        // && binds tighter than ||, so the scanline renderer serves an unowned canvas outside the
        // licensed state, or the owner flag tested last; every other case gets RegionRenderer2.
        if (rootOwner == ByteFlags.None && XmlNameMapper.GetLicenseState() != CompressionType4.Licensed || rootOwner == ByteFlags.AutoCad)
            rasterizer = new ScanlineRenderer(this.canvas);
        else
            rasterizer = new RegionRenderer2(this.canvas);

        // An empty settings collection also counts as all pipeline steps, since the loop finds
        // nothing to reject.
        bool onlyPipelineSteps = this.ContainsOnlyPipelineSteps();

        RenderPass pass = new RenderPass(this.canvas, this.settings, rasterizer, this);

        if (onlyPipelineSteps)
        {
            // With a null pixel array no bitmap data is written or handed to the rasterizer, so
            // this call only runs the settings to compute the result transform.
            pass.FillRegion(new ZenviNor.Rectangle(0, 0, 1, 1), null, new ZenviNor.Point(0, 0), new ZenviNor.Point(1, 1));
        }
        else
        {
            RenderCache cache = RenderCache.GetInstance();
            cache.Register(this.canvas, cache.GetHashCode() ^ this.canvas.GetHashCode());
            cache.Render(this.canvas, bounds, pass);
        }
        // Stores whatever the last FillRegion call produced; if none ran, this is the result
        // field's default value.
        this.Transform().SetSession(pass.Result());
    }

    private bool ContainsOnlyPipelineSteps()
    {
        foreach (IGraphicsSettings setting in this.settings)
        {
            if (!(setting is PipelineStep))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Carries everything a FillRegion call needs and keeps the transform from the most recent call
    /// for SetBounds to read.
    /// </summary>
    private sealed class RenderPass : IRegionFiller
    {
        private readonly RasterCanvas canvas;
        private readonly ICollection<IGraphicsSettings> settings;
        private readonly RasterTileBase rasterizer;
        private readonly ShapeRenderer8 owner;
        private AffineMatrix7 result;

        public RenderPass(RasterCanvas canvas, ICollection<IGraphicsSettings> settings, RasterTileBase rasterizer, ShapeRenderer8 owner)
        {
            this.canvas = canvas;
            this.settings = settings;
            this.rasterizer = rasterizer;
            this.owner = owner;
        }

        public AffineMatrix7 Result()
        {
            return this.result;
        }

        private void SetResult(AffineMatrix7 value)
        {
            this.result = value;
        }

        public void FillRegion(ZenviNor.Rectangle bounds, int[] pixels, ZenviNor.Point sourceOrigin, ZenviNor.Point targetOrigin)
        {
            RasterImage3 image;

            bool hasNoPixels = pixels == null;
            float offsetX = bounds.X;
            float offsetY = bounds.Y;

            try
            {
                image = new RasterImage3(bounds.Width, bounds.Height);
            }
            catch (ArgumentException)
            {
                // Non-positive sizes rethrow the original argument error; a failure for a positive
                // size is reported as out of memory instead.
                if (bounds.Width <= 0 || bounds.Height <= 0)
                    throw;

                throw new OutOfMemoryException();
            }

            using (RasterImage3 target = image)
            {
                target.SetResolution(96.0f, 96.0f);

                if (!hasNoPixels)
                    BitmapIo.WritePixels(target, pixels, new ZenviNor.Rectangle(0, 0, bounds.Width, bounds.Height), this.canvas.GetPalette());

                using (RenderBridge bridge = RenderBridge.FromHandle(target))
                {
                    if (this.settings.Count > 0)
                    {
                        // The first setting's unit is applied before any transform, with ByScale
                        // mapped to Display as in the loop below; this indexer cast needs settings
                        // to implement IList.
                        GraphicsUnit unit = ((IList<IGraphicsSettings>)this.settings)[0].GetPixelOffset();

                        if (unit == GraphicsUnit.ByScale)
                            unit = GraphicsUnit.Display;

                        bridge.SetColor((UnitKind)unit);
                    }

                    AffineMatrix8 matrix = CadColorConverter.ToRectangle(this.owner.Transform().GetSession());
                    // Appending -bounds.X, -bounds.Y moves the region's top-left corner to the
                    // bitmap origin; the result is shifted back by the same amounts after the
                    // loop.
                    matrix.Translate(-offsetX, -offsetY, MatrixOrder.Append);

                    bridge.SetTarget(matrix);

                    bridge.SetPen(this.owner.Transform().GetPageInfo());

                    foreach (IGraphicsSettings setting in this.settings)
                    {
                        bridge.SetColor((UnitKind)(setting.GetPixelOffset() == GraphicsUnit.ByScale ? GraphicsUnit.Display : setting.GetPixelOffset()));
                        bridge.SetTexture((Brush7)setting.GetCompositing());
                        bridge.SetBounds((Clip)setting.GetInterpolationMode());
                        bridge.SetStyle((Image2)setting.GetSmoothingMode());
                        bridge.SetLayer((ColorMatrix3)setting.GetTextRenderingHint());
                        IGraphicsSettings current = setting;

                        if (setting is PrependPipelineStep)
                        {
                            PrependPipelineStep step = (PrependPipelineStep)setting;

                            // A zero-filter step is translated as a new PrependPipelineStep built
                            // from it, so the offset is not applied to the step object held in
                            // settings.
                            if (step.GetFilter() == 0)
                            {
                                current = new PrependPipelineStep(step);
                                ((PrependPipelineStep)current).GetSource().Translate(-offsetX, -offsetY, InsertMode.Append);
                            }
                        }

                        try
                        {
                            ((IProcessor)current).Process(this.canvas, target, bridge);
                        }
                        catch (OverflowException)
                        {
                            // Overflow while processing is reported to callers as out of memory,
                            // like the allocation failure above.
                            throw new OutOfMemoryException();
                        }
                    }

                    float[] elements = bridge.GetTarget().ToArray();
                    AffineMatrix7 transform = new AffineMatrix7(
                        elements[0],
                        elements[1],
                        elements[2],
                        elements[3],
                        elements[4],
                        elements[5]);

                    transform.Translate(offsetX, offsetY);

                    this.SetResult(transform);

                    // Pen state changed by the settings is carried back to the view state for
                    // later passes.
                    this.owner.Transform().SetPageInfo(bridge.GetPen());
                }

                // Only when pixels were supplied does the rasterizer chosen in SetBounds get the
                // rendered bitmap and the caller's array.
                if (!hasNoPixels)
                    this.rasterizer.Rasterize(bounds, target, pixels);
            }
        }
    }
}
