/*
 * Wraps a BitmapHeader6 that supplies size and viewport, and keeps a list of drawing objects in
 * GetSettings(). That list is filled the first time CacheData reads the DataStreamContainer stream
 * through CadBlockStreamReader. Layer names, text content and bounds changes make sure the list is
 * loaded first. SetBounds then narrows the viewport and inserts a reference and a boundary record
 * into the list. AddItem appends objects and, on an end marker, stores a level count in the
 * header. Saving writes the document with BinaryRecordWriter7, going through a temporary file and
 * StreamCompression when RecoverySource is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// Raster image that reads its drawing objects on demand and keeps them cached.
    /// </summary>
    internal sealed class CachedRasterImage : DrawableElement
    {
#pragma warning disable CS1591, CS0419, CS1587

        /// <summary>
        /// Set once the stream has been read into the object list, so CacheData reads the stream at
        /// most once per instance. IsCached checks the list count instead, so a read that yields no
        /// objects leaves IsCached false while this flag stays true.
        /// </summary>
        private bool dataCached;

        /// <summary>
        /// Header whose width, height and viewport back GetDpiX, GetDpiY, GetBounds and the scale
        /// divisor accessors. Only the constructors assign it.
        /// </summary>
        private BitmapHeader6 innerImage;

        /// <summary>
        /// Initializes a new instance of the <see cref="CachedRasterImage"/> class
        /// </summary>
        public CachedRasterImage()
        {
            SetInnerImage(new BitmapHeader6());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CachedRasterImage"/> class
        /// </summary>
        /// <param name="defaultWidth">Width of initial image</param>
        /// <param name="defHeight">Height of initial image</param>
        public CachedRasterImage(int defaultWidth, int defHeight)
        {
            SetInnerImage(new BitmapHeader6(defaultWidth, defHeight));
        }

        internal CachedRasterImage(BitmapHeader6 eldeTix)
        {
            SetInnerImage(eldeTix);
        }

        /// <inheritdoc/>
        public override bool IsCached
        {
            // This depends on the object list being non-empty, not on dataCached.
            // GetSupportedNames and SetBounds therefore call CacheData again whenever the list is
            // empty, and CacheData then returns without rereading.
            get { return this.GetSettings().Count > 0; }
        }

        /// <inheritdoc/>
        public override int GetDpiX()
        {
            // The DPI accessors return the header's pixel width and height, not a resolution.
            return this.GetInnerImage().GetWidth();
        }

        /// <inheritdoc/>
        public override int GetDpiY()
        {
            return this.GetInnerImage().GetHeight();
        }

        /// <summary>
        /// Gets the scale divisor of the image viewport.
        /// </summary>
        public int GetColorDepth()
        {
            return GetInnerImage().GetViewport().GetScaleDivisor();
        }

        /// <summary>
        /// Sets the scale divisor of the image viewport.
        /// </summary>
        public void SetColorDepth(int color)
        {
            GetInnerImage().GetViewport().SetScaleDivisor(color);
        }

        /// <inheritdoc/>
        public override ImageFormat5 GetImageFormat()
        {
            // Reported as WMF whatever the header contains.
            return ImageFormat5.Wmf;
        }

        /// <summary>
        /// Gets the bounds of the image viewport.
        /// </summary>
        public Rectangle GetBounds()
        {
            return GetInnerImage().GetViewport().GetBounds();
        }

        /// <summary>
        /// Gets a <see cref="BitmapHeader6"/> associated with this image.
        /// </summary>
        internal BitmapHeader6 GetInnerImage()
        {
            return innerImage;
        }

        private void SetInnerImage(BitmapHeader6 eldeTix)
        {
            innerImage = eldeTix;
        }

        /// <inheritdoc />
        public override void CacheData()
        {
            this.VerifyNotDisposed();

            if (!dataCached)
            {
                // Reads every object from the container's stream into this instance. A null
                // DataStreamContainer makes this line throw.
                new CadBlockStreamReader(this.DataStreamContainer.Stream).ReadAllObjects(this);
                // The flag is set only after the reader returns, so if the reader throws, a later
                // call tries again.
                dataCached = true;
            }
        }

        /// <inheritdoc />
        public override void Resize(int newWidth, int newHeight, ImageTransform transform)
        {
            // Only the header's width and height change. The viewport and the cached objects are
            // left as they are.
            GetInnerImage().SetWidth(newWidth);
            GetInnerImage().SetHeight(newHeight);
        }

        /// <inheritdoc />
        public override void Resize(int newWidth, int newHeight, ExportOptions2 options)
        {
            // The export options are reduced to a plain resize with no transform.
            this.Resize(newWidth, newHeight, ImageTransform.None);
        }

        /// <inheritdoc />
        public override string[] GetSupportedNames()
        {
            if (!this.IsCached)
                this.CacheData();

            List<string> result = new List<string>();
            foreach (ShallowCopyable obj in this.GetSettings())
            {
                // Only ScriptState objects supply a layer name; all other objects are skipped.
                if (!(obj is ScriptState))
                {
                    continue;
                }
                string lName = ((ScriptState)obj).GetContext().GetLayerName();

                // Names keep first-seen order, and repeats are dropped.
                if (result.Contains(lName) == false)
                {
                    result.Add(lName);
                }
            }
            return result.ToArray();
        }

        /// <inheritdoc />
        /// <exception cref="ArgumentOutOfRangeException">The ArgumentOutOfRangeException exception.</exception>
        public override void ApplyBounds(Rectangle r)
        {
            this.VerifyNotDisposed();

            // The selection is tested against a rectangle at the origin with the viewport's size,
            // so the viewport's own X and Y offset plays no part here. For a 100x50 viewport, the
            // rectangle 90,0,20,10 throws because its right edge of 110 exceeds 100.
            RectangleF currentSize = GetInnerImage().GetViewport().GetBoundsAsFloat();
            if (new RectangleF(PointF.Empty, currentSize.Size).Contains((RectangleF)r) == false)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(r), "Selection should fully belong image bounds");
            }

            SetBounds(r);
        }

        /// <inheritdoc />
        public override void SetBounds(Rectangle r)
        {
            this.VerifyNotDisposed();

            BitmapHeader6 eldeTix = GetInnerImage();
            RectangleF currentSize = eldeTix.GetViewport().GetBoundsAsFloat();

            // Negative origins are clamped to zero, but width and height are used as given. Called
            // directly, SetBounds therefore performs no containment check; ApplyBounds is the
            // checked entry point.
            int left = r.X < 0 ? 0 : r.X;
            int top = r.Y < 0 ? 0 : r.Y;

            RectangleF selection = new RectangleF(
                currentSize.X + left, currentSize.Y + top,
                r.Width, r.Height);
            // With metadata the selection keeps the viewport's offset. Without metadata it moves
            // to the origin and only its size is kept.
            RectangleF scaledArea = eldeTix.GetHasMetadata()
                ? selection
                : new RectangleF(PointF.Empty, selection.Size);

            // Both the bounds and the size go through the viewport's scaling, so they are stored
            // in its integer units rather than in the units of r.
            eldeTix.GetViewport().SetBounds(eldeTix.GetViewport().ScaleFloatToInt(scaledArea));
            eldeTix.GetViewport().SetSize(new Size(
                eldeTix.GetViewport().ScaleToInt(r.Width),
                eldeTix.GetViewport().ScaleToInt(r.Height)));

            // The object list must be loaded before the insertion point can be found.
            if (!this.IsCached)
            {
                this.CacheData();
            }

            int lastSelectedObjectIndex = -1;
            int index = 0;
            float maxX = 0;
            float maxY = 0;
            // Finds the index of the last Jig, SettingValue, EntityReference2 or CoefficientBlock
            // in the list. It also finds the largest X and Y among the locations of objects whose
            // type is exactly Jig; subclasses of Jig count toward the index but not toward the
            // maxima.
            foreach (object obj in this.GetSettings())
            {
                if (obj is Jig || obj is SettingValue
                               || obj is EntityReference2 || obj is CoefficientBlock)
                {
                    if (obj.GetType() == typeof(Jig))
                    {
                        PointF location = (PointF)((Jig)obj).GetLocation();

                        if (maxX < location.X)
                        {
                            maxX = location.X;
                        }

                        if (maxY < location.Y)
                        {
                            maxY = location.Y;
                        }
                    }
                    lastSelectedObjectIndex = index;
                }

                index++;
            }

            // The maxima start at 0 and only grow, so if no Jig has a positive coordinate they
            // fall back to the viewport size, which makes the ratio below 1.
            if (maxX == 0)
            {
                maxX = currentSize.Width;
            }

            if (maxY == 0)
            {
                maxY = currentSize.Height;
            }

            // The ratios map the selection origin into the objects' coordinate space. For example,
            // viewport width 200 and largest Jig X 400 give a ratio of 2, so r.X 15 places the
            // reference at X 30.
            float relationX = maxX / currentSize.Width;
            float relationY = maxY / currentSize.Height;

            // The new records go right after the last matching object, or at the start of the list
            // when none was found (-1 + 1 = 0).
            int newObjectIndex = lastSelectedObjectIndex + 1;

            EntityReference2 newReference = new EntityReference2();
            newReference.SetLocation(
                new Point((int)Math.Round(r.X * relationX),
                    (int)Math.Round(r.Y * relationY)));

            // The post-increment puts the boundary record directly after the reference.
            this.GetSettings().Insert(newObjectIndex++, newReference);

            ShortQuad newBoundary = new ShortQuad();

            // The boundary holds the selection size and the full viewport size, truncated to
            // short, so values above 32767 wrap to negative.
            newBoundary.SetPart4((short)r.Width);
            newBoundary.SetPart3((short)currentSize.Width);

            newBoundary.SetPart2((short)r.Height);
            newBoundary.SetPart1((short)currentSize.Height);

            this.GetSettings().Insert(newObjectIndex, newBoundary);
        }

        /// <inheritdoc />
        public override ImageBase CreateDataSource(object[] value)
        {
            // Handles only a three-element array of colour, column count and row count. Any other
            // length, or a failed cast or conversion, falls back to the base implementation.
            if (value.Length != 3)
                return base.CreateDataSource(value);

            Color mainColor;

            try
            {
                // This is an unboxing cast, so value[0] must be a boxed Color. A null or any other
                // type throws, and the method falls back.
                mainColor = (Color)value[0];
            }
            catch
            {
                return base.CreateDataSource(value);
            }

            int columnsCount;

            try
            {
                // Convert.ToInt32 accepts numeric types and numeric strings, and turns null into 0
                // rather than throwing.
                columnsCount = Convert.ToInt32(value[1]);
            }
            catch (Exception)
            {
                return base.CreateDataSource(value);
            }

            int rowsCount;

            try
            {
                rowsCount = Convert.ToInt32(value[2]);
            }
            catch (Exception)
            {
                return base.CreateDataSource(value);
            }

            // The result carries the colour as its background and the two counts as its width and
            // height.
            DefaultValueHolder result = new DefaultValueHolder();
            result.SetBackground(mainColor);
            result.SetWidth(columnsCount);
            result.SetHeight(rowsCount);

            return result;
        }

        /// <summary>
        /// Adds an item to the image.
        /// </summary>
        public int AddItem(Element5 block)
        {
            // An end marker triggers slot assignment over the whole list before the marker itself
            // is added. The returned level count is stored as the header's compression value.
            if (block is EndMarker)
            {
                BitmapHeader6 dwgFile = GetInnerImage();
                dwgFile.SetCompression(SortItems(this.GetSettings()));
            }
            // Returns the index that the list's Add gives the new block.
            return GetSettings().Add(block);
        }

        /// <summary>
        /// Gets the summary text.
        /// </summary>
        /// <returns>Text content.</returns>
        public string GetTextContent()
        {
            string result = string.Empty;

            // This calls CacheData without first checking IsCached; the dataCached flag prevents a
            // second read.
            CacheData();
            foreach (Element5 innerBlock in this.GetSettings())
            {
                // Only decode contexts of text kind whose colour map is a TextLabel2 contribute.
                // Their texts are joined with no separator, so an image with none returns an empty
                // string.
                if (innerBlock is DecodeContext2)
                {
                    if (((DecodeContext2)innerBlock).GetImageHeader() == DataKind.Text)
                    {
                        TextLabel2 label = ((DecodeContext2)innerBlock).GetColorMap() as TextLabel2;
                        if (label != null)
                        {
                            result += label.GetText();
                        }
                    }
                }
            }

            return result;
        }

        /// <inheritdoc />
        internal override CanvasBase BuildElement(WhiteColoredEntity element)
        {
            // A null element, or one that is not a DefaultValueHolder, renders with flags 0.
            // Otherwise the holder's current value is cast to RenderFlags.
            DefaultValueHolder holder = element as DefaultValueHolder;
            int flagsValue = holder != null ? (int)holder.GetCurrentValue() : 0;
            RenderFlags flags = (RenderFlags)flagsValue;

            DrawingCanvas canvas = new DrawingCanvas(GetInnerImage());
            VisitableNode2 canvasItems = canvas.TakeNonEmptyItems();
            // Renders this image's objects, read from its data stream, into the canvas's item
            // container before the canvas is returned.
            ImageRenderer5.Render((ContainerElement)canvasItems, this, DataStreamContainer, flags);

            return canvas;
        }

        /// <inheritdoc />
        internal override ToleranceValue CreateRenderer(ImageBase image, FillMode fillMode, Rectangle bounds)
        {
            ImageRenderer5 renderer = new ImageRenderer5(this, fillMode);
            // Locks on the stream container's SyncRoot when a container exists, so preparation
            // does not run alongside other code holding that lock on the shared stream. Without a
            // container it locks on this instance.
            lock (DataStreamContainer == null ? this : DataStreamContainer.SyncRoot)
            {
                return renderer.Prepare(image.GetLoader(), bounds);
            }
        }

        /// <inheritdoc />
        protected override void SaveData(Stream newStream)
        {
            // With a RecoverySource, the document is first written to a temporary file and then
            // compressed into newStream. Otherwise it is written straight to newStream.
            bool needResaveCore = this.RecoverySource != null;
            Stream saveStream = newStream;
            string tempFileName = string.Empty;
            try
            {
                if (needResaveCore)
                {
                    // we need to save file to temp location
                    tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    saveStream = new FileStream(tempFileName, FileMode.Create);
                }

                // Locks on the caller's stream even when the actual writing goes to the temporary
                // file.
                lock (newStream)
                {
                    using (StreamContainer streamContainer = new StreamContainer(saveStream))
                    {
                        new BinaryRecordWriter7(streamContainer).WriteDocument(this);
                    }
                }

                if (needResaveCore)
                {
                    // Rewinds the temporary stream so compression reads it from the start.
                    saveStream.Position = 0;
                    StreamCompression.Compress(saveStream, newStream, $"{nameof(saveStream)} to {nameof(newStream)} on RecoverFileFormatStructures");
                }
            }
            finally
            {
                try
                {
                    // Only the temporary stream is disposed and its file deleted; the caller's
                    // stream stays open. Errors during cleanup are discarded, so they do not
                    // replace an exception thrown by the write.
                    if (!object.ReferenceEquals(saveStream, newStream))
                    {
                        saveStream.Dispose();
                        File.Delete(tempFileName);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Assigns slots to every item in the list, then returns the number of levels counted,
        /// which AddItem stores as the compression value.
        /// </summary>
        internal static int SortItems(ItemCollection7 rasterImageEntity)
        {
            SlotAllocator.AssignAll((IList)rasterImageEntity);
            return SlotAllocator.CountLevels(rasterImageEntity);
        }
    }
}
