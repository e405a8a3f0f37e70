/*
 * Draws a collection of items onto a raster image under a shared rendering state that holds the
 * transform, clip region, clip bounds and page unit. DrawRegion passes the operation and a
 * rectangle to a shared script engine. PartialPixelLoader renders one rectangle: it creates a GDI+
 * bitmap of that size, optionally preloads the existing pixels, plays the items in order
 * (transform items change the matrix and clip, other items draw), copies the bitmap back into the
 * pixel array, and stores the final unshifted transform and clip back in the owner's state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Point = SelneNo.Point;
using RasterImage = SelneNo.RasterImage;
using Rectangle = SelneNo.Rectangle;

internal sealed class RasterDrawOperation : IPixelSource
{
    /// <summary>The raster image.</summary>
    private readonly RasterImage image;

    /// <summary>The objects to draw.</summary>
    private readonly ICollection<IUnitProvider> cdrObjectsList;

    /// <summary>
    /// Not null-checked by the constructor; PartialPixelLoader reads clip bounds, clip region,
    /// transform and page unit from it and writes the final transform and clip back.
    /// </summary>
    private GraphicsState3 renderingState;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterDrawOperation" /> class.
    /// </summary>
    /// <param name="image">A raster image.</param>
    /// <param name="cdrObjectsList">The objects to draw.</param>
    /// <param name="renderingState">State of the rendering.</param>
    public RasterDrawOperation(RasterImage image, ICollection<IUnitProvider> cdrObjectsList, GraphicsState3 renderingState)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522774324));
        }
        if (cdrObjectsList == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522774329));
        }
        this.image = image;
        this.cdrObjectsList = cdrObjectsList;
        SetState(renderingState);
    }

    /// <summary>Gets the state of the rendering.</summary>
    /// <returns>The state of the rendering.</returns>
    public GraphicsState3 GetState()
    {
        return renderingState;
    }

    /// <summary>Sets the state of the rendering.</summary>
    /// <param name="value">The state of the rendering.</param>
    public void SetState(GraphicsState3 value)
    {
        renderingState = value;
    }

    public void DrawRegion(Rectangle rectangle)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = rectangle;
        // Passes this operation and the rectangle, in that order, to the shared engine under the
        // method name given here.
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "lb^NV`5T`_", arguments);
    }

    /// <summary>
    /// Renders the objects into pixel arrays.
    /// </summary>
    private sealed class PartialPixelLoader : SelneNo.IPartialArgb32PixelLoader, IDisposable
    {
        private readonly RasterImage image;

        private readonly ICollection<IUnitProvider> cdrObjectsList;

        private readonly ImageOperationBase operation;

        private readonly RasterDrawOperation owner;

        public PartialPixelLoader(RasterImage image, ICollection<IUnitProvider> cdrObjectsList, ImageOperationBase operation, RasterDrawOperation owner)
        {
            this.image = image;
            this.cdrObjectsList = cdrObjectsList;
            this.operation = operation;
            this.owner = owner;
        }

        public void Dispose()
        {
            // Removes the tracker entry keyed by this loader, the same key Process queries with
            // GetItemSize.
            image.GetMemoryTracker().RemoveItemByKey(this);
        }

        /// <summary>
        /// Draws the object list to the pixel array with help of Graphics.
        /// </summary>
        /// <param name="rectangle">The target rectangle.</param>
        /// <param name="pixels">The pixel data.</param>
        /// <param name="start">The start point.</param>
        /// <param name="end">The end point.</param>
        public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            int width = rectangle.Width;
            int height = rectangle.Height;
            if (width <= 0 || height <= 0)
            {
                // Zero or negative sizes are rejected before any allocation.
                throw new ArgumentException(StringTable.GetString(1522774378), StringTable.GetString(1522774339));
            }
            // A null pixel array still renders and updates the owner's state, but skips both
            // preloading the bitmap and copying it back.
            bool noPixels = pixels == null;
            int offsetX = rectangle.X;
            int offsetY = rectangle.Y;
            // A rectangle other than the state's full clip bounds marks a partial render, which
            // later narrows bounded items to this tile.
            bool isPartial = rectangle != owner.GetState().GetClipBounds();
            RasterImage rasterImage = image;
            Bitmap bitmap;
            try
            {
                MemoryTracker memoryTracker = rasterImage.GetMemoryTracker();
                if (memoryTracker.GetMemoryLimit() > 0 && height > 1)
                {
                    // Four bytes per ARGB pixel; a negative product means the int multiplication
                    // overflowed, as with 30000 by 30000 pixels.
                    int requiredBytes = width * height * 4;
                    if (requiredBytes < 0)
                    {
                        throw new OutOfMemoryException();
                    }
                    long itemSize = memoryTracker.GetItemSize(this);
                    // Large requests fail when the tracked size for this loader is smaller than
                    // the need: 1000 by 1000 needs 4,000,000 bytes, above 851968, so a tracked
                    // size of 1,000,000 throws.
                    if (itemSize > 0 && itemSize < requiredBytes && requiredBytes > 851968)
                    {
                        throw new OutOfMemoryException();
                    }
                }
                bitmap = new Bitmap(width, height);
            }
            catch (ArgumentException)
            {
                // The Bitmap constructor reports sizes it cannot allocate with ArgumentException;
                // it is rethrown as OutOfMemoryException like the checks above.
                throw new OutOfMemoryException();
            }
            // A tile away from the origin needs the drawing shifted by -X, -Y so its top-left
            // corner lands at bitmap pixel 0, 0.
            bool isShifted = offsetX != 0 || offsetY != 0;
            using (bitmap)
            {
                // A fixed 96 dpi matches the resolution passed to ConvertUnits when the shift is
                // computed below.
                bitmap.SetResolution(96f, 96f);
                if (!noPixels)
                {
                    BitmapPixelCopier.WriteArgbPixels(bitmap, pixels, new Rectangle(0, 0, rectangle.Width, rectangle.Height), rasterImage.Palette);
                }
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    bool transformApplied = false;
                    // Clones keep the owner's state objects untouched by the graphics; matrix and
                    // region then track the unshifted transform and clip through the loop and are
                    // stored back at the end.
                    Region region = owner.GetState().GetClipRegion().Clone();
                    Matrix matrix = owner.GetState().GetTransform().Clone();
                    graphics.PageUnit = owner.GetState().GetPageUnit();
                    graphics.Transform = matrix;
                    graphics.Clip = region;
                    foreach (IUnitProvider item in cdrObjectsList)
                    {
                        TransformBase transform = item as TransformBase;
                        if (transform != null)
                        {
                            // If the shift is already in the graphics, the unshifted matrix and
                            // clip are restored first so the new transform composes with the base
                            // state rather than the shifted one.
                            if (transformApplied && isShifted)
                            {
                                graphics.Transform = matrix;
                                graphics.Clip = region;
                            }
                            transform.Apply(graphics);
                            matrix.Dispose();
                            matrix = graphics.Transform;
                            // After a transform the shift has to be applied again before the next
                            // drawing item; with no shift, true simply stops that step from
                            // running.
                            transformApplied = !isShifted;
                            region.Dispose();
                            region = graphics.Clip;
                        }
                        else
                        {
                            // Every item that is not a TransformBase must implement
                            // IRenderSettings3; anything else throws InvalidCastException here.
                            IRenderSettings3 settings = (IRenderSettings3)item;
                            GraphicsUnit pageUnit = (GraphicsUnit)settings.GetUnit();
                            graphics.PageUnit = pageUnit;
                            graphics.CompositingQuality = (CompositingQuality)settings.GetCompositingQuality();
                            graphics.InterpolationMode = (InterpolationMode)settings.GetInterpolationMode();
                            graphics.SmoothingMode = (SmoothingMode)settings.GetSmoothingMode();
                            graphics.TextRenderingHint = (TextRenderingHint)settings.GetTextRenderingHint();
                            if (!transformApplied && isShifted)
                            {
                                // The pixel offset is converted into the item's page unit at 96
                                // dpi and the translation is combined with the current matrix; the
                                // clip is set again afterwards so it follows the new transform,
                                // unless it is infinite.
                                float translateX = (float)RasterRenderer.ConvertUnits(GraphicsUnit.Pixel, pageUnit, -offsetX, 96f, 96f);
                                float translateY = (float)RasterRenderer.ConvertUnits(GraphicsUnit.Pixel, pageUnit, -offsetY, 96f, 96f);
                                Matrix shiftMatrix = new Matrix();
                                shiftMatrix.Translate(translateX, translateY);
                                Region clip = null;
                                if (!region.IsInfinite(graphics))
                                {
                                    clip = region.Clone();
                                }
                                shiftMatrix.Multiply(matrix);
                                graphics.Transform = shiftMatrix;
                                shiftMatrix.Dispose();
                                if (clip != null)
                                {
                                    graphics.Clip = clip;
                                    clip.Dispose();
                                }
                                transformApplied = true;
                            }
                            if (isPartial)
                            {
                                IBoundedObject boundedObject = settings as IBoundedObject;
                                if (boundedObject != null)
                                {
                                    Rectangle targetBounds = rectangle;
                                    // Bounds are made relative to the clip bounds origin: a tile
                                    // at X 300 with clip bounds at X 100 gets X 200. Inside this
                                    // branch SetVisible always receives true.
                                    targetBounds.Offset(-owner.GetState().GetClipBounds().X, -owner.GetState().GetClipBounds().Y);
                                    boundedObject.SetBounds(targetBounds);
                                    boundedObject.SetVisible(isPartial);
                                }
                            }
                            try
                            {
                                settings.Draw(rasterImage, bitmap, graphics);
                            }
                            catch (OverflowException)
                            {
                                // Overflow while drawing is reported as OutOfMemoryException; the
                                // finally block disposes a disposable item whether or not Draw
                                // succeeds.
                                throw new OutOfMemoryException();
                            }
                            finally
                            {
                                IDisposable disposable = settings as IDisposable;
                                if (disposable != null)
                                {
                                    disposable.Dispose();
                                }
                            }
                        }
                    }
                    // Stores the unshifted transform and clip, so the next call starts from the
                    // state left by this call's transform items.
                    owner.GetState().SetTransform(matrix);
                    owner.GetState().SetClipRegion(region);
                }
                if (!noPixels)
                {
                    // Copies the rendered bitmap back into the caller's pixel array through the
                    // operation.
                    operation.FillPixels(rectangle, bitmap, pixels);
                }
            }
        }
    }
}
