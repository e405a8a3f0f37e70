using System;
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.Xmp;

namespace Aspose.PSD.FileFormats.Tiff
{
    /// <summary>
    /// Class representing tiff image
    /// </summary>
    /// <example>
    /// The example below demonstrates how check if stream contains Tiff file using <see cref="Image.CanLoad(System.IO.Stream)"/>,
    /// load Tiff image using <see cref="Image.Load(System.IO.Stream)"/>,
    /// resize TiffImage using <see cref="Image.Resize(int, int, ImageResizeSettings)"/> and
    /// save the result using <see cref="Image.Save(System.IO.Stream)"/>.
    /// <code>
    /// using (Stream stream = new FileStream("file.tiff", FileMode.Open))
    /// {
    ///     if (Image.CanLoad(stream))
    ///     {
    ///         using (Image image = Image.Load(stream))
    ///         {
    ///             image.Resize(image.Width / 2, image.Height / 2, settings);
    ///             image.Save(stream);
    ///         }
    ///     }
    /// }
    /// </code>
    /// </example>
    /// <example>
    /// The example below demonstrates how loads TIFF image and converts it to JPG format
    /// <code>
    /// using (Image image = Image.Load(inputStream))
    /// {
    ///     JpegOptions jpegOptions = new JpegOptions();
    ///     jpegOptions.ColorType = JpegCompressionColorMode.Grayscale;
    ///     image.Save(outputStream, jpegOptions);
    /// }
    /// </code>
    /// </example>
    public sealed partial class TiffImage : RasterImage
    {
        private TiffFrame _activeFrame;
        private readonly List<TiffFrame> _images = new List<TiffFrame>();
        private TiffByteOrder _byteOrder = TiffByteOrder.LittleEndian;

        /// <summary>   
        /// Initializes a new instance of the <see cref="TiffImage"/> class.
        /// </summary>
        /// <param name="frame">First frame. Will be set as Active frame.</param>
        /// <example>
        /// The example below demonstrates how create Tiff Image with bilevel pixels and
        /// save it gradient values to <paramref name="frame"/>.<see cref="TiffFrame.RawData"/>
        /// <code>
        /// int height = 100;
        /// int width = 500;
        /// int rowSizeBytes = (width / 8) + (width % 8 == 0 ? 0 : 1);
        /// byte[] rawData = new byte[rowSizeBytes * height];
        /// for (int innerRow = 0; innerRow &lt; height; innerRow++)
        /// {
        ///     for (int innerCol = 0; innerCol &lt; width; innerCol += 8)
        ///     {
        ///         rawData[innerRow * rowSizeBytes + innerCol / 8] = (byte)(innerCol * byte.MaxValue / (width - 8));
        ///     }
        /// }
        /// var frame = new TiffFrame(new TiffOptions(TiffExpectedFormat.TiffBilevelFaxG3),
        ///                           width, height, rawData);
        /// TiffImage image = new TiffImage(frame);
        /// image.Save(stream);
        /// </code>
        /// </example>
        public TiffImage(TiffFrame frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException(@"frame");
            }

            // The frame is added before it is made active, because the ActiveFrame setter accepts
            // only frames whose container is this image.
            this.AddFrame(frame);
            // The save byte order starts out as the first frame's own setting instead of the
            // field's little-endian default.
            this._byteOrder = frame.FrameOptions.ByteOrder;
            this.ActiveFrame = frame;
            this.DataLoader = new TiffImageDataLoader(this);
        }

        /// <summary>   
        /// Initializes a new instance of the <see cref="TiffImage"/> class.
        /// </summary>
        /// <param name="frames">Frames array. First will be set as an Active frame.</param>
        /// <example>
        /// The example below demonstrates how create Tiff Image with bilevel pixels and
        /// save it gradient values to <paramref name="frame"/>.<see cref="TiffFrame.RawData"/>
        /// <code>
        /// int height = 100;
        /// int width = 500;
        /// int rowSizeBytes = (width / 8) + (width % 8 == 0 ? 0 : 1);
        /// byte[] rawData = new byte[rowSizeBytes * height];
        /// for (int innerRow = 0; innerRow &lt; height; innerRow++)
        /// {
        ///     for (int innerCol = 0; innerCol &lt; width; innerCol += 8)
        ///     {
        ///         rawData[innerRow * rowSizeBytes + innerCol / 8] = (byte)(innerCol * byte.MaxValue / (width - 8));
        ///     }
        /// }
        /// var frame = new TiffFrame(new TiffOptions(TiffExpectedFormat.TiffBilevelFaxG3),
        ///                           width, height, rawData);
        /// 
        /// TiffImage image = new TiffImage(new[]{frame});
        /// image.Save(stream);
        /// </code>
        /// </example>
        public TiffImage(TiffFrame[] frames)
        {
            if (frames == null)
            {
                throw new ArgumentNullException(@"frames");
            }

            // An empty array builds an image with no frames and no active frame. Until a frame is
            // added and set active, members that read ActiveFrame throw TiffImageException.
            if (frames.Length > 0)
            {
                this.AddFrames(frames);
                this.ActiveFrame = frames[0];
                // The save byte order is taken from the first frame's options, as in the
                // single-frame constructor.
                this._byteOrder = this.ActiveFrame.FrameOptions.ByteOrder;
            }

            this.DataLoader = new TiffImageDataLoader(this);
        }

        /// <inheritdoc />
        public override bool HasAlpha
        {
            get
            {
                return this.ActiveFrame.HasAlpha;
            }
        }

        /// <inheritdoc />
        public override bool HasTransparentColor
        {
            get
            {
                return this.ActiveFrame.HasTransparentColor;
            }

            // Writes are ignored; the value always comes from the active frame.
            set
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Gets the file format.
        /// </summary>
        public override FileFormat FileFormat
        {
            get
            {
                return FileFormat.Tiff;
            }
        }
         
        /// <inheritdoc />
        public override bool PremultiplyComponents
        {
            get
            {
                return this.ActiveFrame.FrameOptions.PremultiplyComponents;
            }

            set
            {
                // The new setting is applied to the active frame's pixels at once, not only at
                // save time. Other frames keep their own setting.
                this.ActiveFrame.FrameOptions.PremultiplyComponents = value;
                this.ActiveFrame.ApplyComponentsMultiplication();
            }
        }

        /// <summary>
        /// Gets or sets the byte order to use to save the file. Default value is <see cref="TiffByteOrder.LittleEndian"/>
        /// </summary>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public TiffByteOrder ByteOrder
        {
            get
            {
                this.VerifyNotDisposed();
                return this._byteOrder;
            }

            set
            {
                this.VerifyNotDisposed();
                this._byteOrder = value;
                // Changing the byte order marks the metadata as needing an update.
                this.UpdateMetadata(true);
            }
        }

        /// <inheritdoc />
        public override double HorizontalResolution
        {
            get
            {
                if (this.ActiveFrame.FrameOptions.Xresolution == null)
                {
                    return base.HorizontalResolution;
                }

                return this.ActiveFrame.FrameOptions.Xresolution.Value;
            }

            set
            {
                // Only the horizontal value changes. The vertical value is kept from the frame, or
                // from the base default when the frame has none.
                if (this.ActiveFrame.FrameOptions.Yresolution == null)
                {
                    this.SetResolution(value, this.VerticalResolution);
                }
                else
                {
                    this.SetResolution(value, this.ActiveFrame.FrameOptions.Yresolution.Value);
                }

                this.UpdateMetadata(true);
            }
        }

        /// <inheritdoc />
        public override double VerticalResolution
        {
            get
            {
                if (this.ActiveFrame.FrameOptions.Yresolution == null)
                {
                    return base.VerticalResolution;
                }

                return this.ActiveFrame.FrameOptions.Yresolution.Value;
            }

            set
            {
                // Only the vertical value changes. The horizontal value is kept from the frame, or
                // from the HorizontalResolution getter when the frame has none.
                if (this.ActiveFrame.FrameOptions.Xresolution == null)
                {
                    this.SetResolution(this.HorizontalResolution, value);
                }
                else
                {
                    this.SetResolution(this.ActiveFrame.FrameOptions.Xresolution.Value, value);
                }

                this.UpdateMetadata(true);
            }
        }

        /// <summary>
        /// Gets or sets the background color of image
        /// </summary>  
        public override Color BackgroundColor
        {
            get
            {
                return this.ActiveFrame.BackgroundColor;
            }
            
            set
            {
                this.ActiveFrame.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Gets image color depth.
        /// </summary>
        public override int BitsPerPixel
        {
            get
            {
                this.VerifyNotDisposed();
                return this.ActiveFrame.BitsPerPixel;
            }
        }
     
        /// <summary>
        /// Gets current <see cref="TiffFrame"/>.
        /// </summary>
        public TiffFrame ActiveFrame
        {
            get
            {
                this.VerifyNotDisposed();
                if (this._activeFrame == null)
                {
                    throw new TiffImageException("TiffImage hasn't active frame");
                }

                return this._activeFrame;
            }

            set
            {
                this.VerifyNotDisposed();

                // A null value is accepted and clears the active frame, after which the getter
                // throws until a frame is set again.
                if (value != null && !ReferenceEquals(value.Container, this))
                {
                    throw new TiffImageException("Frame isn't part of this image. Please use AddFrame(TiffFrame) method to add frame.");
                }

                this._activeFrame = value;
            }
        }

        /// <summary>    
        /// Gets an array of frames contained by the image  <see cref="TiffFrame"/>.
        /// </summary>
        public TiffFrame[] Frames
        {
            get
            {    
                this.VerifyNotDisposed();

                // Callers get a copy of the list, so changing the returned array never adds or
                // removes frames.
                TiffFrame[] temp = new TiffFrame[this._images.Count];
                this._images.CopyTo(temp, 0);
                return temp;
            }
        }

        /// <summary>
        /// Gets the height in pixels
        /// </summary>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public override int Height
        {
            get
            {
                this.VerifyNotDisposed();
                return this.ActiveFrame.Height;
            }
        }

        /// <summary>
        /// Gets the width in pixels
        /// </summary>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public override int Width
        {
            get
            {
                this.VerifyNotDisposed();
                return this.ActiveFrame.Width;
            }
        }

        /// <inheritdoc />
        public sealed override bool IsCached
        {
            get
            {
                var frames = this.Frames;
                var isCached = true;
                // True only if every frame is cached. An image with no frames counts as cached.
                for (int i = 0; i < frames.Length; i++)
                {
                    isCached = frames[i].IsCached;
                    if (!isCached)
                    {
                        break;
                    }
                }

                return isCached;
            }
        }

        /// <summary>
        /// Gets or sets Exif information <see cref="ExifData"/>
        /// </summary>
        public ExifData ExifData 
        { 
            get
            {
                // These read the field directly rather than ActiveFrame, so there is no disposal
                // or missing-frame check here, and a missing frame fails with
                // NullReferenceException.
                return this._activeFrame.ExifData; 
            }

            set
            {
                this._activeFrame.ExifData = value;
            }
        }

        /// <summary>
        /// Gets the image opacity.
        /// </summary>
        /// <value>
        /// The image opacity.
        /// </value>
        public override float ImageOpacity
        {
            get
            {
                // Falls back to the base opacity when there is no active frame, so this never
                // throws for a missing frame.
                if (this._activeFrame != null)
                {
                    return this._activeFrame.ImageOpacity;
                }
                else
                {
                    return base.ImageOpacity;
                }
            }
        }             

        /// <summary>
        /// Gets or sets XMP metadata.
        /// </summary>
        public override XmpPacketWrapper XmpData
        {
            get
            {
                return this._activeFrame.XmpData;
            }

            set
            {
                this._activeFrame.XmpData = value;
            }
        }              

        /// <inheritdoc />
        internal override bool HasUnsavedChanges()
        {
            // Each test of Frames builds a fresh array copy. Any changed frame counts as an
            // unsaved change before the base state is checked.
            for (int i = 0; i < this.Frames.Length; i++)
            {
                if (this.Frames[i].HasUnsavedChanges())
                {
                    return true;
                }
            }

            return base.HasUnsavedChanges();
        }
 
        /// <summary>
        /// Aligns the resolutions of all frames
        /// </summary>
        public void AlignResolutions()
        {
            foreach (var frame in this.Frames)
            {
                frame.AlignResolutions();
            }
        }
        
        /// <summary>
        /// Converts image to monochrome using specified method.
        /// </summary>
        /// <param name="ditheringMethod">Dithering method.</param>
        /// <param name="bitsCount">Resulting image bits count.</param>
        /// <param name="customPalette">Custom palette instance (not null, only for <see cref="DitheringMethod.Custom"/> value).</param>
        public override void Dither(DitheringMethod ditheringMethod, int bitsCount, IColorPalette customPalette)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                foreach (TiffFrame individualFrame in this._images)
                {
                    individualFrame.Dither(ditheringMethod, bitsCount, customPalette);
                }
            }
        }

        /// <inheritdoc />
        public override void SetResolution(double dpiX, double dpiY)
        {
            // Convert.ToUInt32 rounds to the nearest whole number, with halves going to even, so
            // 96.5 dpi becomes 96 and 97.5 becomes 98. Negative or too-large values throw
            // OverflowException. Only the active frame is changed.
            this.ActiveFrame.FrameOptions.Xresolution = new TiffRational(Convert.ToUInt32(dpiX));
            this.ActiveFrame.FrameOptions.Yresolution = new TiffRational(Convert.ToUInt32(dpiY));
        }
        
        /// <summary>
        /// Loads all pixels of this image into memory.
        /// </summary>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public sealed override void CacheData()
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                foreach (TiffFrame individualFrame in this.Frames)
                {
                    individualFrame.CacheData();
                }
            }
        }
        
        /// <summary>
        /// Rotates and/or flips image.
        /// </summary>
        /// <param name="rotateFlipType">Flip and/or rotate type.</param>       
        public override void RotateFlip(RotateFlipType rotateFlipType)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                // Only the active frame changes here; use RotateFlipAll to change every page.
                this.ActiveFrame.RotateFlip(rotateFlipType);
            }
        }

        /// <summary>
        /// Rotates and/or flips all frames.
        /// </summary>
        /// <param name="rotateFlip">Flip and/or rotate type.</param>       
        public void RotateFlipAll(RotateFlipType rotateFlip)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();

                foreach (var frame in this.Frames)
                {
                    frame.RotateFlip(rotateFlip);
                }
            }
        }

        /// <inheritdoc />
        public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();

                foreach (var frame in this.Frames)
                {
                    frame.Rotate(angle, resizeProportionally, backgroundColor);
                }
            }
        }
       
        /// <summary>
        /// Adds the specified <see cref="TiffFrame"/> to the end of this image.
        /// </summary>
        /// <param name="frame">The frame to be added. Cannot be@c null.</param>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public void AddFrame(TiffFrame frame)
        {
            this.VerifyNotDisposed();
            // A frame may belong to only one image. Adding a frame that is already here adds it
            // again, so the same object can appear twice in the list.
            if (frame.Container == null || ReferenceEquals(frame.Container, this))
            {
                frame.SetContainer(this);
                this._images.Add(frame);
            }
            else
            {
                throw new TiffImageException("Frame is already added to other image.");
            }
        }

        /// <summary>
        /// Adds all frames of an image.
        /// </summary>
        /// <param name="image">Image to add frames.</param>
        public void Add(TiffImage image)
        {
            for (int i = 0; i < image._images.Count; i++)
            {
                var frame = image._images[i];
                // Null entries in the source list are skipped instead of failing the whole copy.
                if (frame != null)
                {
                    // Frames are copied rather than moved, because each source frame still belongs
                    // to the other image and AddFrame would reject it.
                    TiffFrame newFrame = TiffFrame.CopyFrame(frame);
                    this.AddFrame(newFrame);
                }
            }
        }

        /// <summary>
        /// Adds the specified <see cref="TiffFrame"/> to the end of this image.
        /// </summary>
        /// <param name="frames">The frames to be added. Cannot be@c null.</param>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public void AddFrames(TiffFrame[] frames)
        {
            this.VerifyNotDisposed();

            if (frames == null)
            {
                throw new TiffImageException("Some of the frames are null.");
            }

            // Every frame is checked before any container is changed, so a bad entry throws with
            // the image and all frames left as they were.
            for (int i = 0; i < frames.Length; i++)
            {
                if (frames[i] == null)
                {
                    throw new TiffImageException("Not all  frames are provided.");
                }

                if (!ReferenceEquals(frames[i].Container, this) && frames[i].Container != null)
                {
                    throw new TiffImageException("Frame is already added to other image.");
                }
            }

            foreach (TiffFrame individualFrame in frames)
            {
                individualFrame.SetContainer(this);
            }

            // A frame that already belongs to this image passes the check and is added a second
            // time, as in AddFrame.
            this._images.AddRange(frames);
        }

        /// <summary>
        /// Inserts the specified <see cref="TiffFrame"/> into the <see cref="TiffImage.ActiveFrame"/> at the specified index location..
        /// </summary>
        /// <param name="index">The index to insert the specified frame at.</param>
        /// <param name="frameToInsert">The <see cref="TiffFrame"/> to be inserted. Cannot be@c null.</param>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public void InsertFrame(int index, TiffFrame frameToInsert)
        {
            this.VerifyNotDisposed();
            if (frameToInsert == null)
            {
                throw new TiffImageException("Frame which is going to be inserted is null");
            }

            if (!ReferenceEquals(frameToInsert.Container, this) && frameToInsert.Container != null)
            {
                throw new TiffImageException("Frame is already added to other image.");
            }

            // Index must already hold a frame, so this cannot append: with 3 frames only 0, 1 and
            // 2 are accepted. Use AddFrame to add at the end.
            if (this._images.Count <= index || index < 0)
            {
                throw new TiffImageException(string.Format("Index must be greater than 0 and less than {0} but was {1}", this._images.Count, index));
            }

            // The active frame is not changed; it keeps pointing at the same object, which may now
            // be at a different index.
            this._images.Insert(index, frameToInsert);

            frameToInsert.SetContainer(this);
        }

        /// <summary>
        /// Replaces <see cref="TiffFrame"/> at specific <paramref name="index"/>
        /// </summary>
        /// <param name="index"> The zero-based index of the frame to replace.</param>
        /// <param name="frameToReplace">New <see cref="TiffFrame"/> object to replace the frame with.</param>
        /// <returns>Removed <see cref="TiffFrame"/> frame.</returns>
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception> 
        public TiffFrame ReplaceFrame(int index, TiffFrame frameToReplace)
        {
            this.VerifyNotDisposed();
            if (frameToReplace == null)
            {
                throw new TiffImageException("Frame which is going to be inserted is null");
            }

            if (!ReferenceEquals(frameToReplace.Container, this) && frameToReplace.Container != null)
            {
                throw new TiffImageException("Frame is already added to other image.");
            }

            if (this._images.Count <= index || index < 0)
            {
                throw new TiffImageException(string.Format("Index out of range. Image contains {0} frames, but index is {1}", this._images.Count, index));
            }

            // The container is set before the frame goes into the list, so the ActiveFrame setter
            // check passes if this frame becomes active.
            frameToReplace.SetContainer(this);

            // The old frame is taken out and the new one put at the same index, so the page count
            // and the order of the other pages stay unchanged.
            var removedValue = this._images[index];
            this._images.RemoveAt(index);
            this._images.Insert(index, frameToReplace);

            // If the replaced frame was active, page zero becomes active. That is the new frame
            // only when index is zero. Without this step the active frame would point at a frame
            // that no longer belongs to this image.
            if (ReferenceEquals(this.ActiveFrame, removedValue))
            {
                this.ActiveFrame = this._images[0];
            }

            // The removed frame is detached only after the active frame has moved off it. It can
            // then be added to another image.
            removedValue.SetContainer(null);

            return removedValue;
        }

        /// <summary>
        /// Remove frame at specified <paramref name="index"/>.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Removed <see cref="TiffFrame"/> frame.</returns>   
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>      
        public TiffFrame RemoveFrame(int index)
        {
            this.VerifyNotDisposed();
            TiffFrame removedValue;
            if (index >= 0 && index < this._images.Count)
            {
                removedValue = this._images[index];
                // The active frame can never be removed. Make another frame active first.
                if (ReferenceEquals(this.ActiveFrame, removedValue))
                {
                    throw new TiffImageException("Active TiffImageFrame can not be removed.");
                }

                // The last frame can never be removed, so the image always keeps at least one page
                // once it has one.
                if (this._images.Count > 1)
                {
                    this._images.RemoveAt(index);
                }
                else
                {
                    throw new TiffImageException("Image cannot be without any frame");
                }

                removedValue.SetContainer(null);
            }
            else
            {
                throw new TiffImageException(string.Format("Index out of range. Image contains {0} frames, but index is {1}", this._images.Count, index));
            }

            return removedValue;
        }

        /// <summary>
        /// Removes specified <paramref name="frame"/> from <see cref="TiffImage"/>.
        /// </summary>
        /// <param name="frame">The <see cref="TiffFrame"/> frame to remove.</param>   
        /// <exception cref="Aspose.PSD.CoreExceptions.ObjectDisposedException">
        /// Image is disposed.
        /// </exception>
        public void RemoveFrame(TiffFrame frame)
        {
            this.VerifyNotDisposed();
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }

            // Membership is tested through the frame's container, not by searching the list.
            if (!ReferenceEquals(frame.Container, this))
            {
                throw new ArgumentOutOfRangeException("frame", "Frame is not part of this image.");
            }

            if (ReferenceEquals(this.ActiveFrame, frame))
            {
                throw new TiffImageException("Active TiffImageFrame can not be removed.");
            }

            if (this._images.Count > 1)
            {
                // List.Remove takes out only the first occurrence, so a frame added twice stays in
                // the list once.
                this._images.Remove(frame);
                frame.SetContainer(null);
            }
            else
            {
                throw new TiffImageException("Image cannot be without any frame");
            }
        }
        
        /// <summary>
        /// Resizes all Tiff image frames to the specified size.
        /// </summary>
        /// <param name="newWidth">New image width. Maximum supported value is 65500.</param>
        /// <param name="newHeight">New image height. Maximum supported value is 65500.</param>
        /// <param name="resizeType">Type of image interpolation to perform while scaling.</param>
        /// <example>
        /// The example demonstrates how to change size of all images.
        /// <code>
        /// var image = (TiffImage)Image.Load("input.tiff");
        /// image.Resize((image.Width / 2), (image.Height / 2), ResizeType.HighQualityResize);
        /// image.Save("resized.tiff");
        /// </code>
        /// </example>        
        public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();

                foreach (TiffFrame frame in this._images)
                {
                    frame.Resize(newWidth, newHeight, resizeType);
                }
            }
        }

        /// <summary>
        /// Resizes all Tiff image frames with custom resizing settings.
        /// </summary>
        /// <param name="newWidth">New image width. Maximum supported value is 65500.</param>
        /// <param name="newHeight">New image height. Maximum supported value is 65500.</param>
        /// <param name="settings">Allows to set custom settings (interpolation mode, quantization and filtration).</param> 
        public override void Resize(int newWidth, int newHeight, ImageResizeSettings settings)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();

                foreach (TiffFrame frame in this._images)
                {
                    frame.Resize(newWidth, newHeight, settings);
                }
            }
        }

        /// <summary>
        /// Resizes all Tiff image frames width change its aspects ratio. Use this method for specific cases.
        /// </summary>       
        /// <param name="newWidth">New image width. Maximum supported value is 65500.</param>
        /// <param name="resizeType">Type of image interpolation to perform while scaling.</param>
        public override void ResizeWidthProportionally(int newWidth, ResizeType resizeType)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();

                foreach (TiffFrame frame in this.Frames)
                {
                    frame.ResizeWidthProportionally(newWidth, resizeType);
                }
            }
        }

        /// <summary>
        /// Resizes all Tiff image frames height change its aspects ratio. Use this method for specific cases.
        /// </summary>       
        /// <param name="newHeight">New image height. Maximum supported value is 65500.</param>
        /// <param name="resizeType">Type of image interpolation to perform while scaling.</param>
        public override void ResizeHeightProportionally(int newHeight, ResizeType resizeType)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();

                foreach (TiffFrame frame in this.Frames)
                {
                    frame.ResizeHeightProportionally(newHeight, resizeType);
                }
            }
        }

        /// <summary>
        /// Resizes Tiff image frames proportional.
        /// </summary>
        /// <param name="newWidth">New image width. Maximum supported value is 65500.</param>
        /// <param name="newHeight">New image height. Maximum supported value is 65500.</param>
        /// <param name="resizeType">Type of image interpolation to perform while scaling.</param>
        /// <example>
        /// The example demonstrates how to change size of all images proportionally to largest page.
        /// <code>
        /// var image = (TiffImage)Image.Load("input.tiff");
        /// var maxWidth = Math.Max((image.Width / 2), Math.Max(image.Frames[1].Width / 2, image.Frames[2].Width / 2));
        /// var maxHeight = Math.Max((image.Height / 2), Math.Max(image.Frames[1].Height / 2, image.Frames[2].Height / 2));
        /// image.ResizeProportional(maxWidth, maxHeight, ResizeType.HighQualityResize);
        /// image.Save("resized.tiff");
        /// </code>
        /// </example> 
        public void ResizeProportional(int newWidth, int newHeight, ResizeType resizeType)
        {
            // The scale factors come from the active frame and are applied to every frame.
            // Example: active 1000x800 resized to 500x400 gives k1 = k2 = 0.5, so a 300x201 frame
            // becomes 150x101 (100.5 + 0.5 truncated).
            double k1 = (double)newWidth / (double)this.Width;
            double k2 = (double)newHeight / (double)this.Height;
            int tw;
            int th;

            foreach (TiffFrame frame in this._images)
            {
                // Adding 0.5 before the int cast rounds halves up for positive sizes.
                tw = (int)(((k1 * frame.Width) + 0.5));
                th = (int)(((k2 * frame.Height) + 0.5));
                frame.Resize(tw, th, resizeType);
            }
        }

        /// <inheritdoc />
        public override void Crop(Rectangle rectangle)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                // An empty rectangle or any negative coordinate is rejected before any frame
                // changes. A rectangle that fails later, inside a frame, can leave earlier frames
                // already cropped.
                if (rectangle.IsEmpty || rectangle.X < 0 || rectangle.Y < 0 || rectangle.Width < 0 || rectangle.Height < 0)
                {
                    throw new ArgumentException(@"Rectangle width and height parameters shouldn't be negative.", @"rectangle");
                }

                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].Crop(rectangle);
                    }
                    catch (Exception ex)
                    {
                        // The failing page index goes into the message and the original error is
                        // kept as the inner exception. Frames before it stay changed.
                        throw new CoreExceptions.ImageException("Cropping was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override void Grayscale()
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].Grayscale();
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Gray scale was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void BinarizeFixed(byte threshold)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].BinarizeFixed(threshold);
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Binarization was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void BinarizeOtsu()
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].BinarizeOtsu();
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Binarization was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void BinarizeBradley(double brightnessDifference, int windowSize)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].BinarizeBradley(brightnessDifference, windowSize);
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Binarization was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void BinarizeBradley(double brightnessDifference)
        {
            // -1 is passed as the window size, leaving its choice to each frame.
            this.BinarizeBradley(brightnessDifference, -1);
        }

        /// <inheritdoc />
        public override void Crop(int leftShift, int rightShift, int topShift, int bottomShift)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].Crop(leftShift, rightShift, topShift, bottomShift);
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Cropping was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }
                
        /// <summary>
        /// Modifies brightness of an image
        /// </summary>
        /// <param name="brightness">Brightness adjustment. Valid range of this property is -255..255</param>
        /// <exception cref="Aspose.PSD.CoreExceptions.ArgumentOutOfRangeException"> brightness</exception>
        /// <exception cref="CoreExceptions.ImageException">Improper value passed into function or internal image manipulation error.</exception>
        public override void AdjustBrightness(int brightness)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].AdjustBrightness(brightness);
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Brightness adjustment was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts image constrast
        /// </summary>
        /// <param name="contrast">Constrast value</param>
        /// <exception cref="Aspose.PSD.CoreExceptions.ArgumentOutOfRangeException"> contrast</exception>
        public override void AdjustContrast(float contrast)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].AdjustContrast(contrast);
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Constrast adjustment was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts image gamma
        /// </summary>
        /// <param name="gammaRed">Gamma adjustment for red color</param>
        /// <param name="gammaGreen">Gamma adjustment for green color</param>
        /// <param name="gammaBlue">Gamma adjustment for blue color</param>
        /// <exception cref="Aspose.PSD.CoreExceptions.ArgumentOutOfRangeException"> gamma</exception>
        public override void AdjustGamma(float gammaRed, float gammaGreen, float gammaBlue)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();
                for (int i = 0; i < this._images.Count; i++)
                {
                    try
                    {
                        this._images[i].AdjustGamma(gammaRed, gammaGreen, gammaBlue);
                    }
                    catch (Exception ex)
                    {
                        throw new CoreExceptions.ImageException("Gamma adjustment was interrupted because an error occurred in the child image #" + i, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts image gamma
        /// </summary>
        /// <param name="gamma">Gamma adjustment</param>
        /// <exception cref="Aspose.PSD.CoreExceptions.ArgumentOutOfRangeException"> gamma</exception>
        public override void AdjustGamma(float gamma)
        {
            this.AdjustGamma(gamma, gamma, gamma);
        }

        /// <inheritdoc />
        public override void Filter(Rectangle rectangle, ImageFilters.FilterOptions.FilterOptionsBase options)
        {
            lock (this.SyncRoot)
            {
                this.VerifyNotDisposed();

                foreach (var frame in this.Frames)
                {
                    frame.Filter(rectangle, options);
                }
            }
        }

        /// <summary>
        /// Allows to replace color in whole image. Also pixels, which has color similar to target color but which has
        /// some amount of transparency could be replaced. Resulting pixel's alpha index
        /// will be adjusted proportional to transparency index of pixel of original color.
        /// </summary>
        /// <param name="oldColorArgb">Old color to replace.</param>
        /// <param name="oldColorDiff">Difference in each channle between colors which should be replaced with contool color.</param>
        /// <param name="newColorArgb">New (replacement) color.</param>
        public override void ReplaceColor(int oldColorArgb, byte oldColorDiff, int newColorArgb)
        {
            // Unlike most per-frame edits here, this runs without the sync lock and without
            // wrapping frame errors.
            var frames = this.Frames;
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i].ReplaceColor(oldColorArgb, oldColorDiff, newColorArgb);
            }
        }

        /// <summary>
        /// Allows to replace color in pixels which are not fully transparent. 
        /// This function should be used to set signle color of collorful image.
        /// </summary>
        /// <param name="newColorArgb">New (replacement) color.</param>
        public override void ReplaceNonTransparentColors(int newColorArgb)
        {
            var frames = this.Frames;
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i].ReplaceNonTransparentColors(newColorArgb);
            }
        }

        /// <inheritdoc />
        protected override void SaveData(System.IO.Stream stream)
        {
            this.VerifyNotDisposed();

            // Metadata is refreshed before any bytes are written, so the saved header values match
            // the current frame state.
            this.UpdateMetadata();
            
            var container = new StreamContainer(stream);

            try
            {
                // The writer takes the byte order from the field at save time, so a ByteOrder
                // change made before saving applies to every page.
                var writer = TiffStreamFactory.GetTiffWriter(container, this._byteOrder);

                SaveData(writer);
            }
            finally
            {
                // The container wraps the caller's stream only for this save and is disposed even
                // when writing throws.
                container.Dispose();
            }
        }

        /// <inheritdoc />
        protected override void ReleaseManagedResources()
        {
            this.VerifyNotDisposed();
            foreach (var frame in this._images)
            {
                // Every frame is disposed, including frames that were added to this image after
                // construction.
                frame.Dispose();
            }

            this._images.Clear();
            // The active frame is cleared with the list, so later ActiveFrame reads throw instead
            // of returning a disposed frame.
            this._activeFrame = null;

            base.ReleaseManagedResources();
        }

        /// <inheritdoc/>
        protected override void SavePixelsInternal(Rectangle rectangle, int[] pixels)
        {
            this.VerifyNotDisposed();
            // Pixel writes go only to the active frame.
            this.ActiveFrame.SaveArgb32Pixels(rectangle, pixels);
        }

        private void SaveData(TiffStreamWriter streamWriter)
        {
            this.VerifyNotDisposed();

            // Writing starts at position zero so the header always lands at the beginning of the
            // stream, whatever was written or read before.
            streamWriter.Position = 0;

            // Write TIFF header
            TiffHeaderWriter.WriteTiffHeader(streamWriter);
            // Write frames 
            for (int i = 0; i < this._images.Count; i++)
            {
                TiffFrame frame = this._images[i];
                
                // The last-frame flag is true only for the final list entry, so each frame knows
                // whether another directory follows it in the file; page order in the file is the
                // list order.
                TiffFrame.UnLockWrite(frame, streamWriter, i == this._images.Count - 1, frame.FrameOptions, frame.ExifData, frame.XmpData, frame.Bounds);
            }
        }

        /// <summary>
        /// Serves pixel and raw-data requests from whichever frame is active when the call is made,
        /// so changing ActiveFrame changes what gets loaded.
        /// </summary>
        private sealed class TiffImageDataLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
        {
            private readonly TiffImage _image;

            public TiffImageDataLoader(TiffImage image)
            {
                this._image = image;
            }

            public bool IsRawDataAvailable
            {
                get
                {
                    // These members read the field directly and skip the disposal check done by
                    // the pixel loader.
                    return this._image._activeFrame.IsRawDataAvailable;
                }
            }

            public RawDataSettings RawDataSettings
            {
                get
                {
                    return this._image._activeFrame.RawDataSettings;
                }
            }

            public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader partialDataLoader)
            {
                this._image.VerifyNotDisposed();
                this._image.ActiveFrame.LoadPartialArgb32Pixels(area, partialDataLoader);
            }

            public void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader partialDataLoader)
            {
                this._image.VerifyNotDisposed();
                this._image._activeFrame.LoadRawData(area, rawDataSettings, partialDataLoader);
            }
        }
    }
}
