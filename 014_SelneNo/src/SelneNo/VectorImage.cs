/*
 * Holds vector images as a queue of drawing operations that are applied when the image is
 * rendered, not as changed pixels. Crop, resize, rotate, flip and background removal each record
 * an operation; nothing in the shapes is changed at that point. Draw later replays the queue in
 * insertion order on a scene node. The content size fields are updated as operations are recorded,
 * so later geometry steps read the size left by earlier ones. The operations list is guarded by
 * locking it, so operations can be recorded and replayed from more than one thread.
 */
namespace SelneNo
{
    using SelneNo.Interfaces;
    using SelneNo.CoreExceptions;
    using SelneNo.ImageOptions;
    using System.Collections.Generic;
    using System;
    using Newtonsoft.Json;
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class VectorImage
        : Image, IObjectWithSizeF
    {
        /// <summary>
        /// Converts content units into the 0.75-scaled space of the base group, so offsets computed
        /// in content units line up with the base render transform.
        /// </summary>
        private protected float scaleRatio;
        /// <summary>
        /// Negative means no content size has been set yet; Modify and Rotate overwrite it with the
        /// size after each transform.
        /// </summary>
        private protected float contentWidth;
        private protected float contentHeight;
        /// <summary>
        /// Operations in the order they were recorded; Draw replays them in that order, so a rotate
        /// followed by a crop is not the same as a crop followed by a rotate.
        /// </summary>
        private List<IRegionDrawer> operations = new();
        private ShapeGroup2 baseGroup;
        /// <summary>
        /// Initializes a new instance of the <see cref="VectorImage"/> class.
        /// </summary>
        protected VectorImage()
        {
            // Keep this in step with the 0.75 scale in the base group transform below, because
            // Rotate and Modify scale their offsets by this ratio.
            scaleRatio = 0.75f;
            contentWidth = -1f;
            contentHeight = -1f;
            var group = new ShapeGroup2();
            group.SetRenderTransform(new TransformMatrix(0.75f, 0, 0, 0.75f, 0, 0));
            baseGroup = group;
        }

        public SizeF SizeF => new(WidthF, HeightF);

        public virtual float WidthF => contentWidth;

        public virtual float HeightF => contentHeight;
        /// <summary>
        /// The cast truncates toward zero, so a content width of 99.9 reports 99, and an unset
        /// width of -1 reports -1.
        /// </summary>
        public override int Width => (int)WidthF;

        public override int Height => (int)HeightF;

        internal bool HasOperations()
        {
            // Locks the same list that AddOperation and Draw lock, so the count is never read
            // while an operation is being added.
            lock (this.operations)
                return this.operations.Count > 0;
        }

        /// <summary>
        /// Creates new vector image.
        /// </summary> <param name="width">The new image width.</param> <param name="height">The new image height.</param>
        /// <returns>Created vector image.</returns>
        public static VectorImage Create(float width, float height, GraphicsUnit graphicsUnit = GraphicsUnit.Pixel)
            => new EmptyVectorImage(width, height, graphicsUnit);

        /// <summary>
        /// Gets default image save options.<para/>
        /// <b>args</b>: [Color background, float width, float height].<para/> 
        /// <i>Background:</i> rendering background.<para/>
        /// <i>Width:</i> result page width.<para/>
        /// <i>Height:</i> result page height.
        /// </summary>
        /// <param name="args">The arguments list.</param>
        /// <returns>Default image save options.</returns>
        public override ImageOptionsBase GetDefaultOptions(params object[] args)
        {
            // The defaults come from the overridable CreateImageOptions and
            // CreateRasterizationOptions, then the optional args may overwrite background and page
            // size.
            ImageOptionsBase res = this.CreateDefaultOptions();
            ImageOptions.VectorRasterizationOptions rasterization = res.VectorRasterizationOptions;
            object[] args2 = args;
            ApplyRasterizationArgs(rasterization, args2);
            return res;
        }

        /// <summary>
        /// Gets images found in the source image.
        /// </summary>
        public virtual EmbeddedImage[] GetEmbeddedImages()
        {
            var result = new List<EmbeddedImage>();
            // The scene is built in the embedded-only raster mode with an empty rectangle, and
            // every picture node found anywhere in the tree is collected.
            var imageDataList = CollectPictures(BuildScene(new VectorOptions(), RasterMode.EmbeddedOnly, Rectangle.Empty));
            foreach (var embeddedImageData in imageDataList)
            {
                try
                {
                    // A picture whose stream cannot be wrapped is skipped by the catch, so the
                    // result holds only the pictures that could be read.
                    var ei = new EmbeddedImage(embeddedImageData.Stream, true);
                    result.Add(ei);
                }
                catch
                {
                    // ignored
                }
            }
            // Runs after all pictures have been wrapped, once the scene built above is no longer
            // needed.
            ResetRenderState(NullStubs.GetNullText());
            return result.ToArray();
        }

        /// <summary>
        /// Removes background from a vector image using default settings.
        /// </summary>
        public virtual void RemoveBackground()
        {
            var settings = new BackgroundRemovalFilter();
            // Adds a queued operation; the background is only removed when Draw replays it.
            AddOperation(settings);
        }

        /// <summary>
        /// Removes background from a vector image using custom settings.
        /// </summary>
        /// <param name="settings">The RemoveBackgroundSettings</param>
        public virtual void RemoveBackground(RemoveBackgroundSettings settings)
        {
            var settings2 = new BackgroundRemovalFilter(settings);
            AddOperation(settings2);
        }

        internal ImageOptionsBase CreateDefaultOptions()
        {
            var options = this.CreateImageOptions();
            // The rasterization options are created separately, so a subclass can override either
            // part on its own.
            options.VectorRasterizationOptions = this.CreateRasterizationOptions();
            return options;
        }

        internal virtual ImageOptionsBase CreateImageOptions() 
            => new VectorOptions();

        internal virtual VectorRasterizationOptions CreateRasterizationOptions() 
            => new VectorRasterizationOptions();

        internal override Image ToRasterImage(ImageOptionsBase options)
        {
            // A null options argument is rejected here, before the rasterizer is called.
            if (options == null)
                throw new FrameworkException(StringDecoder.DecodeString(312822564));
            // Passes the image Bounds so the rasterizer works on the current content area.
            return VectorRasterizer.RasterizeVectorImage(this, options, Bounds);
        }

        internal ShapeGroup2 GetBaseTransform() => this.baseGroup;

        internal virtual void Draw(SceneNode node, RectangleF bounds)
        {
            // An identity transform, so the operations are drawn with no extra offset or scale.
            this.Draw(node, bounds, new TransformMatrix());
        }

        internal virtual void Draw(
            SceneNode node, RectangleF bounds, TransformMatrix transform)
        {
            // Holds the list lock for the whole replay, so AddOperation waits until all operations
            // have been drawn.
            lock (this.operations)
            {
                foreach (IRegionDrawer operation in this.operations)
                {
                    try
                    {
                        // The node lock is taken for each operation in turn, so other threads can
                        // use the node between two operations.
                        lock (node)
                        {
                            operation.DrawRegion(node, bounds, transform);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing operation is logged and skipped, and the ones after it still
                        // run, so one bad operation does not stop the whole render.
                        TraceHub.TraceInfo(StringDecoder.DecodeString(312822501) + ex.Message, LogLevel.Error);
                    }
                }
            }
        }

        private protected void AddOperation(IRegionDrawer operation)
        {
            lock (this.operations)
                this.operations.Add(operation);
        }

        internal override Guid GetStorageGuid()
            => Guid.NewGuid();

        /// <summary>
        /// Walks the tree depth first and keeps the children in order; a picture node is collected
        /// but not searched further, and any other composite child is searched recursively.
        /// </summary>
        private static List<PictureShape> CollectPictures(CompositeNode node)
        {
            var result = new List<PictureShape>();
            for (var i = 0; i < node.ChildCount(); i++)
            {
                var obj = node[i];
                if (obj is PictureShape)
                {
                    result.Add(obj as PictureShape);
                    continue;
                }
                if (obj is CompositeNode)
                {
                    result.AddRange(CollectPictures(obj as CompositeNode));
                }
            }
            return result;
        }

        public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
        {
            var x = 0;
            var y = 0;
            var sx = 1f;
            var sy = 1f;

            // Any mode not listed, including None, scales the content; the anchored modes crop at
            // the anchor instead and return without scaling.
            switch (resizeType)
            {
                default:
                    // Old to new size ratio, e.g. 200 to 100 gives 0.5; x and y stay 0, so Modify
                    // sees no offset and adds no clip.
                    sx = (float)newWidth / Width;
                    sy = (float)newHeight / Height;
                    break;
                case ResizeType.CenterToCenter:
                    // Centres the new box on the old one, e.g. a 200 by 100 image resized to 100
                    // by 50 crops at (50, 25).
                    x = Width / 2 - newWidth / 2;
                    y = Height / 2 - newHeight / 2;
                    Crop(new Rectangle(x, y, newWidth, newHeight));
                    return;
                case ResizeType.LeftBottomToLeftBottom:
                    x = 0;
                    // Keeps the bottom edge in place, e.g. height 100 resized to 40 gives y = 60.
                    y = Height - newHeight;
                    Crop(new Rectangle(x, y, newWidth, newHeight));
                    return;
                case ResizeType.LeftTopToLeftTop:
                    x = 0;
                    y = 0;
                    Crop(new Rectangle(x, y, newWidth, newHeight));
                    return;
                case ResizeType.RightBottomToRightBottom:
                    x = Width - newWidth;
                    y = Height - newHeight;
                    Crop(new Rectangle(x, y, newWidth, newHeight));
                    return;
                case ResizeType.RightTopToRightTop:
                    x = Width - newWidth;
                    y = 0;
                    Crop(new Rectangle(x, y, newWidth, newHeight));
                    return;
            }

            this.Modify(new RectangleF(x, y, newWidth, newHeight), sx, sy, 1);
        }

        public override void Resize(int newWidth, int newHeight, ImageResizeSettings settings)
            => Resize(newWidth, newHeight, settings?.Mode ?? ResizeType.None);

        public override void RotateFlip(RotateFlipType rotateFlipType)
        {
            switch (rotateFlipType)
            {
                case RotateFlipType.Rotate90FlipNone: Rotate(90f); break;
                case RotateFlipType.Rotate180FlipNone: Rotate(180f); break;
                case RotateFlipType.Rotate270FlipNone: Rotate(270f); break;
                // Sets X to minus the width so that, after the ratio multiply in Modify, the
                // translation moves the mirrored content back into the visible range.
                case RotateFlipType.RotateNoneFlipX:
                    {
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        Modify((RectangleF)rectangle, -1, 1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate90FlipX:
                    {
                        // Rotates first, so Bounds below already holds the rotated size; the flip
                        // then mirrors the rotated content.
                        Rotate(90f);
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        Modify((RectangleF)rectangle, -1, 1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate180FlipX:
                    {
                        Rotate(180f);
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        Modify((RectangleF)rectangle, -1, 1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate270FlipX:
                    {
                        Rotate(270f);
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        Modify((RectangleF)rectangle, -1, 1, scaleRatio);
                        break;
                    }
                case RotateFlipType.RotateNoneFlipY:
                    {
                        var rectangle = Bounds;
                        // Same as the X flip, but mirrors vertically by using minus the height as
                        // the offset.
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, 1, -1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate90FlipY:
                    {
                        Rotate(90f);
                        var rectangle = Bounds;
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, 1, -1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate180FlipY:
                    {
                        Rotate(180f);
                        var rectangle = Bounds;
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, 1, -1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate270FlipY:
                    {
                        Rotate(270f);
                        var rectangle = Bounds;
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, 1, -1, scaleRatio);
                        break;
                    }
                case RotateFlipType.RotateNoneFlipXY:
                    {
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, -1, -1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate90FlipXY:
                    {
                        Rotate(90f);
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, -1, -1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate180FlipXY:
                    {
                        Rotate(180f);
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, -1, -1, scaleRatio);
                        break;
                    }
                case RotateFlipType.Rotate270FlipXY:
                    {
                        Rotate(270f);
                        var rectangle = Bounds;
                        rectangle.X = -rectangle.Width;
                        rectangle.Y = -rectangle.Height;
                        Modify((RectangleF)rectangle, -1, -1, scaleRatio);
                        break;
                    }
                default:
                    // Ignorable intentionally.
                    if (rotateFlipType != RotateFlipType.RotateNoneFlipNone)
                        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312822431), rotateFlipType, null);
                    break;
            }
        }

        public override void Crop(Rectangle rectangle)
        {
            // Throws if the image has been disposed, before any operation is queued.
            VerifyNotDisposed();
            // Unit scale, so only the offset and clip change; the new content size becomes the
            // rectangle size.
            Modify((RectangleF)rectangle, 1f, 1f, scaleRatio);
        }

        public override void Rotate(float angle)
        {
            var transform = new TransformMatrix();
            transform.Rotate(angle);

            // The four corners of the current content, which are rotated to find the new bounding
            // box.
            var points = new System.Drawing.PointF[]
            {
                new (0, 0),
                new (0, HeightF),
                new (WidthF, HeightF),
                new (WidthF, 0)
            };
            transform.TransformPoints(points);
            // The box around the rotated corners gives the new size; for a 100 by 50 image turned
            // by 90 degrees the new size is 50 by 100.
            var r = BoundsHelper2.ComputeBounds(points);
            var width = r.MaxPoint.X - r.MinPoint.X;
            var height = r.MaxPoint.Y - r.MinPoint.Y;
            // A corner that lands at negative coordinates is shifted back to zero, e.g. a minimum
            // X of -50 gives dx = 50.
            var dx = r.MinPoint.X < 0f ? -r.MinPoint.X : 0;
            var dy = r.MinPoint.Y < 0f ? -r.MinPoint.Y : 0;
            
            // The shift is in content units, so it is scaled by the ratio into render space (50
            // becomes 37.5) and appended to run after the rotation.
            transform.Translate(dx * scaleRatio, dy * scaleRatio, System.Drawing.Drawing2D.MatrixOrder.Append);

            // Updated so the flips that follow a rotation in RotateFlip read the rotated size.
            contentWidth = width;
            contentHeight = height;

            var entry = new TransformClipApplier(transform, null);
            AddOperation(entry);
        }
        /// <summary>
        /// Records a scale and translate step and sets the content size to the rectangle size; a
        /// clip is added only when the rectangle has a non-zero origin.
        /// </summary>
        protected void Modify(RectangleF rectangle, float scaleX, float scaleY, float ratio)
        {
            contentWidth = rectangle.Width;
            contentHeight = rectangle.Height;

            // Only a non-zero origin needs the offset and clip; a rectangle at (0, 0) gives a zero
            // translation and no clip.
            var offsetChange = !rectangle.X.Equals(0f) || !rectangle.Y.Equals(0f);
            if (offsetChange)
            {
                // Converts the offset rectangle into the ratio-scaled render space before it is
                // used as translation and clip.
                rectangle *= ratio;
            }
            
            var entry = new TransformClipApplier(
                new TransformMatrix(scaleX, 0, 0, scaleY, -rectangle.Left, -rectangle.Top),
                offsetChange ? rectangle : null);
            AddOperation(entry);
        }

        private protected static void ApplyRasterizationArgs(VectorRasterizationOptions options, object[] args)
        {
            // Any other number of arguments, or null, leaves the options as created.
            if (args != null && args.Length == 3)
            {
                Color background;
                int pageWidth, pageHeight;

                try
                {
                    background = (Color)args[0];
                }
                catch (Exception)
                {
                    // Any argument that fails to convert ends the method before anything is
                    // assigned, so either all three values are applied or none is.
                    return;
                }

                try
                {
                    // Convert.ToInt32 accepts boxed floats and strings; a float is rounded to the
                    // nearest integer rather than truncated.
                    pageWidth = Convert.ToInt32(args[1]);
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    pageHeight = Convert.ToInt32(args[2]);
                }
                catch (Exception)
                {
                    return;
                }

                options.BackgroundColor = background;
                options.PageWidth = pageWidth;
                options.PageHeight = pageHeight;
            }
        }
        protected override void ReleaseManagedResources()
        {
            // Disposes the base group before the base class releases its own resources.
            this.baseGroup.Dispose();
            base.ReleaseManagedResources();
        }
    }
}
