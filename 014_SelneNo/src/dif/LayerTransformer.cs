/*
 * Applies rotate-flip, resize, free rotation and crop to a PSD layer, keeping its pixel bounds,
 * layer and vector masks, mask channel blocks, text transform matrix, vector paths and projective
 * quads in step. Each public operation first asks the GroupRegistry for the layer's index. When
 * the registry exists and the index is above zero, every non-empty layer in that group is widened
 * to the group's union bounds, transformed, and trimmed back to its content. Otherwise only the
 * wrapped layer is transformed. Mask changes are written both to the mask records and to channel
 * blocks with ids -2 and -3, which are run-length encoded when that is shorter than the raw bytes.
 * The crop rectangle set through SetBounds is the only instance state that changes, and only
 * resize reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.FileFormats.Psd.Projective;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Psd;
using Point = SelneNo.Point;
using PointF = SelneNo.PointF;
using Rectangle = SelneNo.Rectangle;

namespace dif
{
    /// <summary>
    /// Transforms target image.
    /// </summary>
    internal sealed class LayerTransformer : IImageTransform
    {
        /// <summary>
        /// The layer every public operation targets. In the group path of RotateFlip, Rotate and
        /// Crop it serves only as the key for GetIndex and GetGroup; ResizeCore still resizes its
        /// masks and text transform before handling the group.
        /// </summary>
        private readonly PsdLayer imageInstance;
        /// <summary>
        /// May be null. Every public operation treats null, or an index of zero or less, as no
        /// group and works on imageInstance alone.
        /// </summary>
        private readonly GroupRegistry rasterCachedMessageStore;
        /// <summary>
        /// Only ResizeLayer reads this. An empty value means shape and path data are scaled about
        /// the layer centre; a non-empty value replaces the layer bounds outright.
        /// </summary>
        private Rectangle cropRectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerTransformer"/> class.
        /// </summary>
        /// <param name="imageInstance">The image instance.</param>
        /// <param name="rasterCachedMessageStore">The layer data message handler.</param>
        public LayerTransformer(PsdLayer imageInstance, GroupRegistry rasterCachedMessageStore)
        {
            // No group lookup happens here. GetIndex is queried again in every public operation,
            // so later changes to the registry are seen.
            this.imageInstance = imageInstance;
            this.cropRectangle = Rectangle.Empty;
            this.rasterCachedMessageStore = rasterCachedMessageStore;
        }

        /// <summary>
        /// Gets crop rectangle.
        /// </summary>
        /// <returns></returns>
        public Rectangle GetBounds()
        {
            return cropRectangle;
        }

        /// <summary>
        /// Sets crop rectangle.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetBounds(Rectangle value)
        {
            // Stored without checks and used as given by the next Resize call.
            cropRectangle = value;
        }

        /// <summary>
        /// Rotates, flips, or rotates and flips the image.
        /// </summary>
        /// <param name="rotateFlipType">Type of the rotate flip.</param>
        public void RotateFlip(RotateFlipType rotateFlipType)
        {
            // The group path runs only when the registry exists and reports an index above zero
            // for this layer.
            var isValidMessageStore = (rasterCachedMessageStore != null) && (rasterCachedMessageStore.GetIndex(imageInstance) > 0);
            if (isValidMessageStore)
            {
                // GetGroup receives the index from GetIndex. BoundsOfAllMessages reads element 0,
                // so the returned array must not be empty.
                var arrayOfRasterCachedMessage = rasterCachedMessageStore.GetGroup(rasterCachedMessageStore.GetIndex(imageInstance));
                // Union of all members' bounds. Every member is widened to this rectangle before
                // it is remapped, so all members are flipped within the same frame and keep their
                // places relative to one another.
                var rotatedBounds = BoundsOfAllMessages(arrayOfRasterCachedMessage);
                foreach (var rasterCachedMessage in arrayOfRasterCachedMessage)
                {
                    var bounds = rasterCachedMessage.Bounds;
                    // Members with empty bounds are skipped and keep their pixels and bounds.
                    if (!bounds.IsEmpty)
                    {
                        FitToBounds(rasterCachedMessage, rotatedBounds);
                        // The offset comes from the union's width and height. After FitToBounds
                        // every member has exactly that size.
                        var rotatedOffset = RotateFlipTransform.MapRotateFlipPoint(rotatedBounds.Width, rotatedBounds.Height, rotateFlipType);
                        // The pivot is the union's location, the same for every member.
                        RotateFlipLayer(rasterCachedMessage, rotateFlipType, rotatedBounds.Location, rotatedOffset);
                        // Shrinks the member from the union-sized canvas back to the area whose
                        // pixels differ from Color.Empty.
                        TrimTransparent(rasterCachedMessage);
                    }
                }
            }
            else
            {
                // The offset comes from the right and bottom of the rectangle GetRotatedOffset
                // picks: the BoundedRecord bounds, else the mask bounds, else the layer bounds.
                var rotatedOffset = GetRotatedOffset(imageInstance, rotateFlipType);
                var rasterCachedMessage = imageInstance;
                var flipType = rotateFlipType;
                var bounds = imageInstance.GetBounds();
                // Single-layer path. There is no FitToBounds and no trimming, and the pivot is the
                // layer's own location.
                RotateFlipLayer(rasterCachedMessage, flipType, bounds.Location, rotatedOffset);
            }
        }

        /// <summary>
        /// Resizes the image to the specified width and height.
        /// </summary>
        /// <param name="newWidth">The width.</param>
        /// <param name="newHeight">The height.</param>
        /// <param name="resizeType">Type of the resize.</param>
        public void Resize(int newWidth, int newHeight, ResizeType resizeType)
        {
            // Scale is old size over new size, so shrinking 200 pixels to 100 gives 2.0. A
            // newWidth of zero produces an infinite double here rather than an exception.
            var scaleWidth = (double)imageInstance.Width / (double)newWidth;
            var scaleHeight = (double)imageInstance.Height / (double)newHeight;

            // The int overload and the double overload meet in ResizeCore. They differ only in
            // which pair is derived from the other.
            ResizeCore(newWidth, newHeight, scaleWidth, scaleHeight, resizeType);
        }

        /// <inheritdoc />
        public void Resize(double scaleWidth, double scaleHeight, ResizeType resizeType)
        {
            // The reverse of the int overload: size is the old size divided by scale, rounded and
            // clamped to at least 1. A 200-pixel layer with scale 2.0 becomes 100; with scale 500
            // it becomes 1 instead of 0.
            int newWidth = Math.Max((int)Math.Round(imageInstance.Width / scaleWidth), 1);
            int newHeight = Math.Max((int)Math.Round(imageInstance.Height / scaleHeight), 1);
            ResizeCore(newWidth, newHeight, scaleWidth, scaleHeight, resizeType);
        }

        /// <summary>
        /// Rotates the image.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="isResizeProportional">True if image should to be proportionally resized.</param>
        /// <param name="background">The background color of image outside original bounds.</param>
        public void Rotate(float angle, bool isResizeProportional, Color background)
        {
            // Same group test as RotateFlip. Members are widened to their union, rotated one at a
            // time, then trimmed.
            var smartObjectMessageStoreAvailable = (rasterCachedMessageStore != null) && (rasterCachedMessageStore.GetIndex(imageInstance) > 0);
            if (smartObjectMessageStoreAvailable)
            {
                var arrayOfRasterCachedMessage = rasterCachedMessageStore.GetGroup(rasterCachedMessageStore.GetIndex(imageInstance));
                var bounds = BoundsOfAllMessages(arrayOfRasterCachedMessage);
                foreach (var rasterCachedMessage in arrayOfRasterCachedMessage)
                {
                    if (rasterCachedMessage.Bounds.IsEmpty)
                    {
                        continue;
                    }

                    FitToBounds(rasterCachedMessage, bounds);
                    // RotateLayer pivots on the centre of the member's current bounds. After
                    // FitToBounds that is the centre of the union for every member.
                    RotateLayer(rasterCachedMessage, angle, isResizeProportional, background);
                    TrimTransparent(rasterCachedMessage);
                }
            }
            else
            {
                // Without a group the layer rotates about its own centre and is not trimmed
                // afterwards.
                RotateLayer(imageInstance, angle, isResizeProportional, background);
            }
        }

        /// <summary>
        /// Crops the image to the specified rectangle.
        /// </summary>
        /// <param name="rectangle">The cropping rectangle.</param>
        public void Crop(Rectangle rectangle)
        {
            // Same group test as the other operations.
            var cachedMessageStoreAvailable = (rasterCachedMessageStore != null) && (rasterCachedMessageStore.GetIndex(imageInstance) > 0);
            if (cachedMessageStoreAvailable)
            {
                var arrayOfRasterCachedMessage = rasterCachedMessageStore.GetGroup(rasterCachedMessageStore.GetIndex(imageInstance));
                var bounds = BoundsOfAllMessages(arrayOfRasterCachedMessage);
                foreach (var rasterCachedMessage in arrayOfRasterCachedMessage)
                {
                    if (rasterCachedMessage.Bounds.IsEmpty)
                    {
                        continue;
                    }

                    FitToBounds(rasterCachedMessage, bounds);
                    // Every member gets the same rectangle after being widened to the same union.
                    CropLayer(rasterCachedMessage, rectangle);
                    TrimTransparent(rasterCachedMessage);
                }
            }
            else
            {
                // Single-layer crop with no trimming.
                CropLayer(imageInstance, rectangle);
            }
        }

        /// <summary>
        /// Rotate-flips one layer's text transform, its pixels and masks, and its vector paths.
        /// location seeds the RectangleTransform used for the mask and layer rectangles, and
        /// rotateFlip is added to each transformed rectangle.
        /// </summary>
        internal static void ApplyRotateFlip(PsdLayer image, RotateFlipType rft, Point location, Point rotateFlip)
        {
            // The text matrix is transformed first, using the layer's width and height before any
            // pixel step changes them.
            RotateFlipTextTransform(image, rft);
            // Because && binds tighter than ||, pixel and mask work runs when the layer is not a
            // group and Bounds.dqvu is true, or whenever the layer has a mask.
            if (!(image is PsdLayerGroup) && image.Bounds.dqvu || image.GetLayerMask() != null)
            {
                // Declared outside the try so finally can dispose whichever buffer the switch
                // created. It stays null for the identity cases.
                Argb32PixelBuffer cloner = null;
                try
                {
                    switch (rft)
                    {
                        // Each pair of case labels gives the same geometric result; for example,
                        // turning 180 degrees equals flipping both axes. So each pair shares one
                        // buffer type and one index mapping.
                        case RotateFlipType.Rotate180FlipNone:
                        case RotateFlipType.RotateNoneFlipXY:
                            cloner = new RotatedPixelProcessor(image.Width, image.Height);
                            RotateFlipPixels(image, cloner, rft, FlipXYIndex, location, rotateFlip, false);
                            break;
                        case RotateFlipType.Rotate180FlipX:
                        case RotateFlipType.RotateNoneFlipY:
                            cloner = new ArgbRowProcessor(image.Width, image.Height);
                            RotateFlipPixels(image, cloner, rft, FlipYIndex, location, rotateFlip, false);
                            break;
                        case RotateFlipType.RotateNoneFlipX:
                        case RotateFlipType.Rotate180FlipY:
                            cloner = new ColumnRasterizer(image.Width, image.Height);
                            RotateFlipPixels(image, cloner, rft, FlipXIndex, location, rotateFlip, false);
                            break;
                        // The four 90/270 groups build the buffer as height by width and pass swap
                        // true, so the masks are remapped into transposed dimensions.
                        case RotateFlipType.Rotate270FlipNone:
                        case RotateFlipType.Rotate90FlipXY:
                            cloner = new RotatedImageProcessor(image.Height, image.Width);
                            RotateFlipPixels(image, cloner, rft, Rotate270Index, location, rotateFlip, true);
                            break;
                        case RotateFlipType.Rotate270FlipX:
                        case RotateFlipType.Rotate90FlipY:
                            cloner = new TransposedRawDataWriter(image.Height, image.Width);
                            RotateFlipPixels(image, cloner, rft, Rotate270FlipXIndex, location, rotateFlip, true);
                            break;
                        case RotateFlipType.Rotate90FlipNone:
                        case RotateFlipType.Rotate270FlipXY:
                            cloner = new BottomUpRasterizer(image.Height, image.Width);
                            RotateFlipPixels(image, cloner, rft, Rotate90Index, location, rotateFlip, true);
                            break;
                        case RotateFlipType.Rotate90FlipX:
                        case RotateFlipType.Rotate270FlipY:
                            cloner = new TransposingProcessor2(image.Height, image.Width);
                            RotateFlipPixels(image, cloner, rft, TransposeIndex, location, rotateFlip, true);
                            break;
                        // Identity transforms. return leaves the layer unchanged and skips both
                        // dobt and RotateFlipVectorPaths; finally still runs but has nothing to
                        // dispose.
                        case RotateFlipType.RotateNoneFlipNone:
                        case RotateFlipType.Rotate180FlipXY:
                            return;
                        // Any other enum value throws before dobt is called, and the finally block
                        // still runs.
                        default:
                            throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522743190));
                    }

                    // Reached only after a remap has finished, and before the buffer is disposed.
                    image.dobt(true);
                }
                finally
                {
                    // Runs on every exit, including when RotateFlipPixels or the default case
                    // throws.
                    cloner?.Dispose();
                }
            }

            // Uses the layer's width and height as read now, after the pixel step may have swapped
            // them.
            RotateFlipVectorPaths(image, rft);
        }

        /// <summary>
        /// Change bounds of an image.
        /// </summary>
        /// <param name="image">An image.</param>
        /// <param name="newBounds">New bounds</param>
        internal static void FitToBounds(PsdLayer image, Rectangle newBounds)
        {
            // Moves the layer's pixels onto a canvas of newBounds at their offset inside it. For a
            // 5x5 layer at (10,20) and newBounds (0,0,30,40), the pixels land at (10,20) of a
            // 1200-element buffer. Everything else stays 0, because a new int array is
            // zero-filled.
            var pixels = image.LoadArgb32Pixels(image.Bounds);
            var newPixels = new int[newBounds.Width * newBounds.Height];
            var join = new Point(image.GetLeft() - newBounds.X, image.GetTop() - newBounds.Y);
            PixelBlender2.CopyRectangle(newPixels, new Rectangle(Point.Empty, newBounds.Size), pixels, new Rectangle(join, image.Size));
            // Bounds must change before saving. The save writes a rectangle of the new size
            // starting at (0,0), which only matches once the layer has the new dimensions.
            image.SetBounds(newBounds);
            image.SaveArgb32Pixels(new Rectangle(Point.Empty, newBounds.Size), newPixels);
        }

        internal static void TrimTransparent(PsdLayer image)
        {
            // Color.Empty is passed as the background that content must differ from.
            TrimToColor(image, Color.Empty);
        }

        internal static void TrimToColor(PsdLayer image, Color background)
        {
            // Pixels are loaded before the bounds change, so they still describe the current
            // layer. The content rectangle is copied out of them, shifted by the layer's own X and
            // Y, and only then set as the new bounds.
            var pixels = image.LoadArgb32Pixels(image.Bounds);

            var newBounds = GetContentBounds(image, background);
            var pixelsOfInterest = PixelBlender2.CopySubRegion(pixels, image.Bounds, newBounds);

            newBounds.X += image.GetBounds().X;
            newBounds.Y += image.GetBounds().Y;
            image.SetBounds(newBounds);
            image.SaveArgb32Pixels(
                new Rectangle(Point.Empty, newBounds.Size),
                pixelsOfInterest);
        }

        internal static void RebuildLayerData(PsdLayer image)
        {
            // Rebuilds the channel block for the layer mask (id -2), and for a BoundedRecord mask
            // also id -3. These replace any existing -2 and -3 entries. With no mask the
            // dictionary stays empty and MergeChannels just drops existing -2 and -3 channels.
            // When the mask's data is null the method returns and the channels are left as they
            // are.
            var desc = image.GetLayerMask();
            // At most the -2 and -3 entries are ever stored.
            var metadata = new System.Collections.Generic.Dictionary<int, PsdChannelData>(2);
            if (desc != null)
            {
                var smo = desc as BoundedRecord;
                if (smo == null)
                {
                    if (desc.GetData() == null)
                    {
                        return;
                    }

                    // When the USE_MASK bit is set, raster data from the ByteBlockRecordBase
                    // resource is first attached at the image source's size. The mask is then read
                    // again, so the -2 block is built from what the layer holds afterwards.
                    if ((desc.GetPalette() & Palette3.USE_MASK) > 0)
                    {
                        var alpha = (ByteBlockRecordBase)image.GetResource(typeof(ByteBlockRecordBase));
                        PsdLayerParser.AttachRasterData(image, alpha, image.GetImageSource().GetWidth(), image.GetImageSource().GetHeight());
                        desc = image.GetLayerMask();
                    }

                    // The bit depth and version come from the image source, and the size and bytes
                    // from the mask itself.
                    metadata[-2] = NewSpecialTypeDataBlock(
                        image.GetImageSource().GetBitsPerChannel(),
                        (short)image.GetImageSource().GetVersion(),
                        desc.GetWidth(),
                        desc.GetHeight(),
                        desc.GetData(),
                        -2);
                }
                else
                {
                    if (smo.GetData2() == null)
                    {
                        return;
                    }

                    // Must run before the -2 block is built. ComposeLayerMask calls SetData on
                    // this same mask, so desc.GetData below returns the composed bytes.
                    ComposeLayerMask(image);
                    var bounds = smo.GetBounds4();
                    // The -3 block uses the size of GetBounds4 and the GetData2 bytes. The -2
                    // block below uses the mask's own width, height and data.
                    metadata[-3] = NewSpecialTypeDataBlock(
                        image.GetImageSource().GetBitsPerChannel(),
                        (short)image.GetImageSource().GetVersion(),
                        bounds.Width,
                        bounds.Height,
                        smo.GetData2(),
                        -3);
                    metadata[-2] = NewSpecialTypeDataBlock(
                        image.GetImageSource().GetBitsPerChannel(),
                        (short)image.GetImageSource().GetVersion(),
                        desc.GetWidth(),
                        desc.GetHeight(),
                        desc.GetData(),
                        -2);
                }
            }

            // Both special channels are replaced in one step, after all blocks exist.
            image.SetChannels(MergeChannels(image.GetChannels(), metadata));
        }

        internal static byte[] ComposeLayerMask(PsdLayer image)
        {
            // Combines the rasterized vector path with the mask, stores the result in the mask
            // through SetData, and returns the same bytes. It returns null and changes nothing
            // when GetData2 is null. The cast requires the layer mask to be a BoundedRecord.
            var fg = (BoundedRecord)image.GetLayerMask();
            if (fg.GetData2() == null)
            {
                return null;
            }
            var infoLength = image.GetImageSource().GetWidth();
            var infoWidth = image.GetImageSource().GetHeight();
            // The path is rasterized at the image source's width and height. vectorMaskRect is the
            // area those pixels cover.
            var seed = new PathRasterizer((ByteBlockRecordBase)image.GetResource(typeof(ByteBlockRecordBase)), infoLength, infoWidth);
            var vectorMaskRect = seed.GetBounds();
            var pixels = seed.Rasterize(true);
            byte[] result;
            // Without the IS_LAYER_CACHE bit, the mask grows to cover both the old mask and the
            // vector rectangle, and the rasterized path is blended into it. With the bit set, the
            // rasterized pixels replace the data and the bounds become vectorMaskRect.
            if ((fg.GetPalette2() & Palette3.IS_LAYER_CACHE) == 0)
            {
                var layerMask = fg.GetBounds4();
                var updateLayerMask = Rectangle.Union(fg.GetBounds4(), vectorMaskRect);
                var newLayerMaskPixelsArr = new byte[updateLayerMask.Width * updateLayerMask.Height];
                // A new byte array is already all zero, so filling is needed only for a non-zero
                // GetFlags3 value. That value then remains in every byte not overwritten by the
                // copy or the blend.
                if (fg.GetFlags3() != 0)
                {
                    FillArray(newLayerMaskPixelsArr, fg.GetFlags3());
                }

                // Old mask bytes go to their place inside the union. For example, old mask
                // (10,10,20,20) inside union (0,0,40,40) starts at offset 10+10*40 = 410.
                CopyMaskRegion(newLayerMaskPixelsArr, updateLayerMask, fg.GetData2(), layerMask);
                ArrayHelper2.CloneBytes(fg.GetData2());
                // MaskBlender holds the path pixels with their rectangle. blfn applies them onto
                // the union-sized buffer, which then becomes the mask data.
                var tmpRaster = new MaskBlender(pixels, vectorMaskRect);
                tmpRaster.blfn(updateLayerMask, newLayerMaskPixelsArr);
                pixels = newLayerMaskPixelsArr;
                fg.SetBounds(updateLayerMask);
            }
            else
            {
                fg.SetBounds(vectorMaskRect);
            }

            fg.SetData(pixels);
            result = pixels;
            return result;
        }

        internal static void TransformVectorMask(PsdLayer image, RotateFlipType rft, PointD location, PointD rotateFlip)
        {
            // Only PsdRasterImage layers have the projective quad and quad; other layers return
            // unchanged. One QuadrilateralTransform centred on location is reused for both quads.
            // Each quad is rotate-flipped, shifted through dngw(rotateFlip) and stored, and
            // TryRefresh comes last so it sees both new quads.
            var vmpc = image as PsdRasterImage;
            if (vmpc != null)
            {
                var transform = new QuadrilateralTransform(location.djrt(), location.djrv(), true);
                transform.SetCorners(vmpc.GetProjectiveQuad());
                transform.ApplyRotateFlip(rft);
                vmpc.SetProjectiveQuad(transform.GetBackup().dngw(rotateFlip));

                transform.SetCorners(vmpc.GetQuad());
                // The flipped state is reset to false before the second quad reuses the same
                // transform.
                transform.SetFlipped(false);
                transform.ApplyRotateFlip(rft);
                vmpc.SetQuad(transform.GetBackup().dngw(rotateFlip));

                vmpc.TryRefresh();
            }
        }

        internal static void ScaleVectorMask(PsdLayer image, double angle, PointD location, PointD rotateFlip)
        {
            // Rotates rather than rotate-flips. Both quads are turned by angle about location with
            // RotateBy, shifted through dngw(rotateFlip), and stored in the same order as
            // TransformVectorMask, with TryRefresh last.
            var vmpc = image as PsdRasterImage;
            if (vmpc != null)
            {
                var transform = new QuadrilateralTransform(location.djrt(), location.djrv(), true);
                transform.SetCorners(vmpc.GetProjectiveQuad());
                transform.RotateBy((float)angle, false, Color.Empty);
                vmpc.SetProjectiveQuad(transform.GetBackup().dngw(rotateFlip));

                transform.SetCorners(vmpc.GetQuad());
                transform.SetFlipped(false);
                transform.RotateBy((float)angle, false, Color.Empty);
                vmpc.SetQuad(transform.GetBackup().dngw(rotateFlip));

                vmpc.TryRefresh();
            }
        }

        internal static void RefreshVectorMask(PsdLayer image, Rectangle newBounds)
        {
            // Asks a PsdRasterImage layer to refresh after its bounds changed. Other layer types
            // are ignored.
            var cachedMessage = image as PsdRasterImage;
            if (cachedMessage != null)
            {
                cachedMessage.TryRefresh();
            }
        }

        private static void CopyMaskRegion(byte[] dstMask, Rectangle dstRect, byte[] srcMask, Rectangle srcRect)
        {
            // Copies the overlap of two row-major masks, one byte per pixel, row by row. With
            // dstRect (0,0,10,10) and srcRect (2,3,4,4), the overlap is (2,3,4,4), the source
            // offset is 0 and the destination offset is 2+3*10 = 32. Four rows of four bytes are
            // then copied, with strides 4 and 10.
            var orgVectorMask = Rectangle.Intersect(dstRect, srcRect);
            var vectorMaskOffset = orgVectorMask.Left - srcRect.Left + (orgVectorMask.Top - srcRect.Top) * srcRect.Width;
            var layerMaskOffset = orgVectorMask.Left - dstRect.Left + (orgVectorMask.Top - dstRect.Top) * dstRect.Width;
            for (var i = 0; i < orgVectorMask.Height; i++)
            {
                Buffer.BlockCopy(srcMask, vectorMaskOffset + (i * srcRect.Width), dstMask, layerMaskOffset + (i * dstRect.Width), orgVectorMask.Width);
            }
        }

        private static void FillArray(byte[] array, byte backgroundMaskPixel)
        {
            // Fills whole chunks by copying one pre-filled block, then sets the tail byte by byte.
            // For a 20000-byte array, chunks is 2 and remain is 3808, so BlockCopy fills 0..16191
            // and the loop fills 16192..19999. An array shorter than one chunk is filled entirely
            // by the loop.
            const int bulkSize = 8096;
            var remain = array.Length % bulkSize;
            var chunks = array.Length / bulkSize;

            var assignMask = array.Length - remain;
            if (chunks > 0)
            {
                var bulk = new byte[bulkSize];
                for (var i = 0; i < bulkSize; i++)
                {
                    bulk[i] = backgroundMaskPixel;
                }

                for (var i = 0; i < chunks; i++)
                {
                    Buffer.BlockCopy(bulk, 0, array, i * bulkSize, bulkSize);
                }
            }

            for (var i = assignMask; i < remain + assignMask; i++)
            {
                array[i] = backgroundMaskPixel;
            }
        }

        private static void RotateFlipLayer(
            PsdLayer image,
            RotateFlipType rotateFlipType,
            Point location,
            Point rotateFlip)
        {
            // Identity types return before anything is touched: no bounds are restored and no
            // vector mask changes.
            if ((rotateFlipType == RotateFlipType.Rotate180FlipXY) || (rotateFlipType == RotateFlipType.RotateNoneFlipNone))
            {
                return;
            }

            // Size captured before the transform. RestoreLayerBase compares it with the new size
            // to re-centre, and the vector-mask pivot is built from it.
            var width = image.Width;
            var height = image.Height;

            ApplyRotateFlip(image, rotateFlipType, location, rotateFlip);

            // Restoring layer base position.
            RestoreLayerBase(image, width, height);

            // The pivot is the centre of the old rectangle starting at location; a 100x40 layer at
            // (10,20) gives (60,40). The quads get no extra offset, only default(PointD).
            var joinOfLocation = new PointD(location.X + (width / 2.0), location.Y + (height / 2.0));

            TransformVectorMask(image, rotateFlipType, joinOfLocation, default(PointD));
        }

        private static void ResizeLayer(
            PsdLayer image,
            int newWidth,
            int newHeight,
            ResizeType resizeType,
            Rectangle cropRectangle)
        {
            // Layers with empty bounds are left unchanged.
            if (image.Bounds.IsEmpty)
            {
                return;
            }

            var oldWidth = image.Width;
            var oldHeight = image.Height;

            // Groups skip the pixel resize and the docc call. Their shape points, path points,
            // bounds and vector mask are still updated below.
            if (!(image is PsdLayerGroup))
            {
                image.dpbh(newWidth, newHeight, resizeType, false);
                image.docc(NullStubs.NullText());
            }

            var joinOfLocation = PointD.djrr();

            // With an empty crop rectangle, shape and path data are scaled about the layer's old
            // centre and the resized layer is re-centred. Otherwise the layer takes cropRectangle
            // as its bounds and the pivot stays djrr().
            if (cropRectangle.IsEmpty)
            {
                var globalBoundsInitial = image.GetBounds();
                joinOfLocation = new PointD(globalBoundsInitial.X + (oldWidth / 2.0), globalBoundsInitial.Y + (oldHeight / 2.0));

                // Forward scale is new over old, so 200 to 100 gives 0.5. The vector mask below
                // gets the inverse, oldMean, which here is 2.0.
                var scale = new PointD((double)newWidth / oldWidth, (double)newHeight / oldHeight);

                // ResizeShapePoints may replace the pivot with the centre of the layer record's
                // rectangle. The returned pivot is used from here on.
                joinOfLocation = ResizeShapePoints(image, joinOfLocation, scale);
                // ResizePathPoints clamps path points to 0..1, so the pivot is expressed the same
                // way by dividing by the image source size. An x of 500 in a 1000-wide source
                // becomes 0.5.
                ResizePathPoints(image, new PointD(joinOfLocation.djrt() / image.GetImageSource().GetWidth(), joinOfLocation.djrv() / image.GetImageSource().GetHeight()), scale);
                // Re-centres on the old size. Shrinking 200 to 100 gives xDelta (100-200)/2 = -50,
                // so left and right each move by +50.
                RestoreLayerBase(image, oldWidth, oldHeight);
            }
            else
            {
                image.SetBounds(cropRectangle);
            }

            var oldMean = new PointD((double)oldWidth / newWidth, (double)oldHeight / newHeight);

            ResizeVectorMask(image, oldMean, joinOfLocation);
        }

        private static LayerInfoBlock AdjustmentData(PsdLayer img)
        {
            // Returns the first LayerInfoBlock among the layer's resources, or null when there is
            // none or no resources at all. A null layer throws PsdFormatException2.
            if (img == null)
            {
                throw new PsdFormatException2(StringTable.GetString(1522742905));
            }

            var info = img.GetResources();
            if (info == null)
            {
                return null;
            }

            LayerInfoBlock imageInfo = null;
            for (int i = 0; i < info.Length; i++)
            {
                if (info[i] is LayerInfoBlock)
                {
                    imageInfo = (LayerInfoBlock)info[i];
                    break;
                }
            }

            return imageInfo;
        }

        private static PointD ResizeShapePoints(PsdLayer image, PointD offset, PointD scale)
        {
            // Only the first layer record of that block is touched. The pivot is returned whether
            // or not it was replaced.
            var info = AdjustmentData(image);
            if ((info != null) && (info.GetLayerRecords().Length > 0))
            {
                var tsd = info.GetLayerRecords()[0];
                // When bvox is true, the centre of the bvom rectangle becomes the pivot and each
                // edge is scaled about it.
                if (tsd.bvox())
                {
                    var tf = tsd.bvom();
                    var centerX = tf.GetLeft() + (tf.Width() / 2.0);
                    var centerY = tf.GetTop() + (tf.Height() / 2.0);
                    offset = new PointD(centerX, centerY);

                    // The centre is fixed before any setter runs. With left 0, right 100 and scale
                    // 0.5, the edges become 25 and 75.
                    tf.SetLeft(AdjustPosition(tf.GetLeft(), offset.djrt(), scale.djrt()));
                    tf.SetRight(AdjustPosition(tf.GetRight(), offset.djrt(), scale.djrt()));
                    tf.SetTop(AdjustPosition(tf.GetTop(), offset.djrv(), scale.djrv()));
                    tf.SetBottom(AdjustPosition(tf.GetBottom(), offset.djrv(), scale.djrv()));
                }

                // When bvoy is true, the bvpa array is read as x,y pairs and each element is
                // overwritten with its value scaled about the pivot, which may already have been
                // replaced above.
                if (tsd.bvoy())
                {
                    var transformPoints = tsd.bvpa();
                    // Even indices are x and odd ones y, so the loop expects an even-length array.
                    for (var i = 0; i < transformPoints.Length; i += 2)
                    {
                        transformPoints[i] = AdjustPosition(transformPoints[i], offset.djrt(), scale.djrt());
                        transformPoints[i + 1] = AdjustPosition(transformPoints[i + 1], offset.djrv(), scale.djrv());
                    }
                }
            }

            return offset;
        }

        private static void ResizePathPoints(PsdLayer image, PointD offset, PointD scale)
        {
            // Scales the vector paths of the first ByteBlockRecordBase resource, if any; the
            // overload taking the record does the work.
            var smartObject = SmartObject(image);
            if (smartObject != null)
            {
                ResizePathPoints(smartObject, offset, scale);
            }
        }

        private static ByteBlockRecordBase SmartObject(PsdLayer img)
        {
            // Returns the first ByteBlockRecordBase among the resources. The loop visits every
            // block but stops assigning once one is found. Null resources give null, and a null
            // layer throws.
            if (img == null)
            {
                throw new PsdFormatException2(StringTable.GetString(1522742905));
            }

            ByteBlockRecordBase vector = null;
            var blocks = img.GetResources();
            if (blocks == null)
            {
                return null;
            }

            foreach (var block in blocks)
            {
                if (vector == null)
                {
                    vector = block as ByteBlockRecordBase;
                }
            }

            return vector;
        }

        private static void ResizePathPoints(ByteBlockRecordBase sd, PointD offset, PointD scale)
        {
            // Only BezierKnotRecord paths change. Each gets a new point array in which every point
            // is scaled about offset and clamped to 0..1. For example, x 0.9 with offset 0.5 and
            // scale 2 gives 1.3, stored as 1. Other path record types are left alone.
            foreach (var vectorPath in sd.Paths)
            {
                var knots = vectorPath as BezierKnotRecord;
                if (knots != null)
                {
                    var points = new PointF[knots.PathPoints.Length];
                    for (var i = 0; i < knots.PathPoints.Length; i++)
                    {
                        var p = knots.PathPoints[i];
                        var tmpX = AdjustPosition(p.X, offset.djrt(), scale.djrt());
                        var tmpY = AdjustPosition(p.Y, offset.djrv(), scale.djrv());

                        var x = (float)Math.Min(1d, Math.Max(0d, tmpX));
                        var y = (float)Math.Min(1d, Math.Max(0d, tmpY));
                        points[i] = new PointF(x, y);
                    }

                    knots.PathPoints = points;
                }
            }
        }

        private static double AdjustPosition(double position, double offset, double scale)
        {
            // Scales position about offset, which itself never moves: 10 with offset 5 and scale 2
            // gives 15.
            return ((position - offset) * scale) + offset;
        }

        private static void ResizeVectorMask(PsdLayer image, PointD scale, PointD location)
        {
            // Same pattern as TransformVectorMask, but uses the two-argument constructor and no
            // dngw offset. scale arrives as old size over new size, the inverse of the pixel
            // scale.
            var vmpc = image as PsdRasterImage;
            if (vmpc != null)
            {
                var transform = new QuadrilateralTransform(location.djrt(), location.djrv());
                transform.SetCorners(vmpc.GetProjectiveQuad());
                transform.ResizeScaled(scale.djrt(), scale.djrv(), ResizeType.None);
                vmpc.SetProjectiveQuad(transform.GetBackup());

                transform.SetCorners(vmpc.GetQuad());
                transform.ResizeScaled(scale.djrt(), scale.djrv(), ResizeType.None);
                vmpc.SetQuad(transform.GetBackup());

                vmpc.TryRefresh();
            }
        }

        private static void RotateLayer(PsdLayer image, float angle, bool isResizeProportional, Color background)
        {
            // The pivot is the centre of the bounds before rotation. The layer is rotated by dpbm,
            // its background set, and then re-centred against its old size so any growth spreads
            // evenly on both sides.
            var oldTransform = image.GetBounds();
            var newTransformRect = default(PointD);
            var joinPoint = new PointD(oldTransform.Left + (oldTransform.Width / 2.0), oldTransform.Top + (oldTransform.Height / 2.0));

            image.dpbm(angle, isResizeProportional, background, false);
            image.BackgroundColor = background;

            RestoreLayerBase(image, oldTransform.Width, oldTransform.Height);

            // With proportional resizing, the quads are also shifted by how far the centre moved
            // after re-centring. Otherwise the shift stays default(PointD).
            if (isResizeProportional)
            {
                newTransformRect = new PointD(image.GetLeft() + (image.Width / 2.0), image.GetTop() + (image.Height / 2.0)) - joinPoint;
            }

            ScaleVectorMask(image, angle, joinPoint, newTransformRect);
        }

        private static void CropLayer(PsdLayer image, Rectangle newBounds)
        {
            // After dpbn, each edge moves by the crop origin. Cropping at (30,40) adds 30 to left
            // and right and 40 to top and bottom.
            image.dpbn(newBounds, false);
            image.SetLeft(image.GetLeft() + newBounds.X);
            image.SetRight(image.GetRight() + newBounds.X);
            image.SetTop(image.GetTop() + newBounds.Y);
            image.SetBottom(image.GetBottom() + newBounds.Y);
            newBounds = Rectangle.FromLeftTopRightBottom(-newBounds.Location.X, -newBounds.Location.Y, 0, 0);

            RefreshVectorMask(image, newBounds);
        }

        private static Rectangle BoundsOfAllMessages(PsdLayer[] messages)
        {
            // The array must hold at least one layer, because messages[0] is read unconditionally.
            var result = messages[0].GetBounds();
            for (var i = 1; i < messages.Length; i++)
            {
                result = Rectangle.Union(result, messages[i].GetBounds());
            }

            return result;
        }

        private static void RestoreLayerBase(PsdLayer image, int oldWidth, int oldHeight)
        {
            // Shifts the layer back by half its size change so its centre stays put. Integer
            // division truncates, so growing 100x50 to 121x80 gives xDelta 10 and yDelta 15, and
            // all four edges move by those amounts.
            var xDelta = (image.Width - oldWidth) / 2;
            var yDelta = (image.Height - oldHeight) / 2;
            var vectorMaskRect = image.GetBounds();
            vectorMaskRect.Left -= xDelta;
            vectorMaskRect.Right -= xDelta;
            vectorMaskRect.Top -= yDelta;
            vectorMaskRect.Bottom -= yDelta;
            image.SetBounds(vectorMaskRect);
        }

        private static Rectangle GetContentBounds(RasterImage image, Color background)
        {
            var bounds = default(Rectangle);
            // ScanlineReader2 is run over the layer's whole bounds against the background's ARGB
            // value. The rectangle is then built from the limits it reports, with fixed fallbacks
            // when HasBounds is false.
            var cropping = new ScanlineReader2(image, background.ToArgb());
            RectangleTiler.ProcessRegion(image.Bounds, cropping, null);

            var minX = cropping.HasBounds() ? cropping.GetLastRow() : 0;
            var maxX = cropping.HasBounds() ? cropping.GetLastColumn() : 0;
            var minY = cropping.HasBounds() ? cropping.GetPlaneStart() : image.Bounds.Bottom - 1;
            var maxY = cropping.HasBounds() ? cropping.GetPlaneEnd() : image.Bounds.Right - 1;
            bounds = new Rectangle(maxX, minX, maxY - maxX + 1, minY - minX + 1);

            return bounds;
        }

        private static PsdChannelData NewSpecialTypeDataBlock(short bitsPerComponenet, short mode, int width, int height, byte[] data, short channelId)
        {
            // Builds a new channel block for data with the given id, picking RLE only when the
            // encoded form is shorter. The row length table and the encoded rows go into one
            // memory stream, lengths first. The stream is disposed once the block is returned,
            // after ToBytes has read it.
            using (var stream = new StreamContainer(new MemoryStream(), true))
            {
                var bytesCountPerRow = PsdLayer.GetBytesPerRow(bitsPerComponenet, width);
                var exactLen = RunLengthEncoder.GetBufferSize(bytesCountPerRow, height);
                var segCount = height * 2;
                // Version 2 doubles both the encoded buffer size and the row length table, and the
                // encoder's last argument is set to true.
                if (mode == 2)
                {
                    exactLen *= 2;
                    segCount *= 2;
                }

                PsdBufferedStream.BufferSink packedLengthsBe;
                PsdBufferedStream.BufferSink rleData;
                PsdBufferedStream.CreateBuffers(segCount, exactLen, out packedLengthsBe, out rleData);
                var rle = new RunLengthEncoder(exactLen, bytesCountPerRow, height, height, rleData, packedLengthsBe, mode == 2);
                rle.Encode(data, 0, data.Length);
                packedLengthsBe.cswt(stream);
                rleData.cswt(stream);
                var dataBlock = new PsdChannelData();
                dataBlock.SetChannelId(channelId);
                dataBlock.SetSecondaryData(data);
                // If the encoded stream is 900 bytes and the data 1000, the block is RLE and holds
                // the stream bytes. At 1200 it is Raw and holds data itself.
                dataBlock.SetCompression(stream.Length < data.Length ? CompressionMethod.RLE : CompressionMethod.Raw);
                dataBlock.SetCompressedData(dataBlock.GetCompression() == CompressionMethod.RLE
                    ? stream.ToBytes(0, stream.Length)
                    : data);
                return dataBlock;
            }
        }

        private static PsdChannelData[] MergeChannels(PsdChannelData[] blocks, System.Collections.Generic.Dictionary<int, PsdChannelData> meta)
        {
            // Keeps every existing channel except ids -2 and -3, in their original order. New -2
            // and -3 blocks are appended if present, -2 first.
            var count = blocks.Length;
            var existingBlocks = new List<PsdChannelData>();
            for (var i = 0; i < count; i++)
            {
                var tmp = blocks[i];
                if (tmp.GetChannelId() != -2 && tmp.GetChannelId() != -3)
                {
                    existingBlocks.Add(tmp);
                }
            }

            if (meta.ContainsKey(-2))
            {
                existingBlocks.Add(meta[-2]);
            }

            if (meta.ContainsKey(-3))
            {
                existingBlocks.Add(meta[-3]);
            }

            return existingBlocks.ToArray();
        }

        private static void UpdateChannelData(PsdLayer image, int width, int height, byte[] data, int channelId)
        {
            // Same encoding as NewSpecialTypeDataBlock, but bit depth and version are read from
            // the image source. The first channel with a matching id is updated and the method
            // returns. If no channel matches, a FormatException naming the id is thrown, after
            // encoding has already run.
            using (var stream = new StreamContainer(new MemoryStream(), true))
            {
                var bytesCountPerRow = PsdLayer.GetBytesPerRow(image.GetImageSource().GetBitsPerChannel(), width);
                var exactLen = RunLengthEncoder.GetBufferSize(bytesCountPerRow, height);
                var segCount = height * 2;
                if (image.GetImageSource().GetVersion() == 2)
                {
                    exactLen *= 2;
                    segCount *= 2;
                }

                PsdBufferedStream.BufferSink packedLengthsBe;
                PsdBufferedStream.BufferSink rleData;
                PsdBufferedStream.CreateBuffers(segCount, exactLen, out packedLengthsBe, out rleData);
                var rle = new RunLengthEncoder(exactLen, bytesCountPerRow, height, height, rleData, packedLengthsBe, image.GetImageSource().GetVersion() == 2);
                rle.Encode(data, 0, data.Length);
                packedLengthsBe.cswt(stream);
                rleData.cswt(stream);
                foreach (var dataBlock in image.GetChannels())
                {
                    if (dataBlock.GetChannelId() == channelId)
                    {
                        dataBlock.SetSecondaryData(data);
                        dataBlock.SetCompression(stream.Length < data.Length ? CompressionMethod.RLE : CompressionMethod.Raw);
                        dataBlock.SetCompressedData(dataBlock.GetCompression() == CompressionMethod.RLE
                            ? stream.ToBytes(0, stream.Length)
                            : data);
                        return;
                    }
                }

                throw new FormatException(StringTable.GetString(1522742873) + channelId);
            }
        }

        private static void ResizeMasks(PsdLayer image, double scaleWidth, double scaleHeight)
        {
            // Only masks with positive width and height are resized. Sizes are divided by the
            // scale and clamped to at least 1, and the position is the old left and top divided by
            // the scale. A 40x20 mask at (10,6) with scale 2 becomes 20x10 at (5,3).
            var imageData = image.GetLayerMask();
            if (imageData != null && imageData.GetWidth() > 0 && imageData.GetHeight() > 0)
            {
                var smo = imageData as BoundedRecord;
                var newWidth = (int)Math.Max(1, Math.Round(imageData.GetWidth() / scaleWidth));
                var newHeight = (int)Math.Max(1, Math.Round(imageData.GetHeight() / scaleHeight));
                var rectangle = new Rectangle(0, 0, imageData.GetWidth(), imageData.GetHeight());
                var rectangleResizedRect = new Rectangle((int)Math.Round(imageData.GetLeft() / scaleWidth), (int)Math.Round(imageData.GetTop() / scaleHeight), newWidth, newHeight);
                var maskRectTemp = new BilinearResampler(imageData.GetWidth(), imageData.GetHeight(), newWidth, newHeight);
                // Plain mask: its data is resampled and channel -2 rewritten. BoundedRecord:
                // GetData2 is resampled into channel -3 and its second bounds scaled. The vector
                // path is then rasterized at the new size and blended onto the array from
                // CloneBytes, which becomes the -2 data.
                if (smo == null)
                {
                    maskRectTemp.ResampleFrom(rectangle, imageData.GetData());
                    imageData.SetData(maskRectTemp.GetPixels());
                    UpdateChannelData(image, newWidth, newHeight, imageData.GetData(), -2);
                }
                else
                {
                    maskRectTemp.ResampleFrom(rectangle, smo.GetData2());
                    smo.SetData2(maskRectTemp.GetPixels());
                    UpdateChannelData(image, newWidth, newHeight, smo.GetData2(), -3);
                    ResizeSmartObjectBounds(smo, scaleWidth, scaleHeight);
                    var seed = new PathRasterizer((ByteBlockRecordBase)image.GetResource(typeof(ByteBlockRecordBase)), newWidth, newHeight);
                    var pixels = seed.Rasterize(true);
                    var mask = ArrayHelper2.CloneBytes(smo.GetData2());
                    var raster = new MaskBlender(pixels, seed.GetBounds());
                    raster.blfn(rectangleResizedRect, mask);
                    imageData.SetData(mask);
                    UpdateChannelData(image, newWidth, newHeight, mask, -2);
                }

                // Bounds are set last in both branches, after the channel data is written.
                imageData.SetBounds(rectangleResizedRect);
            }
        }

        private static Rectangle ResizeSmartObjectBounds(BoundedRecord smobject, double scaleWidth, double scaleHeight)
        {
            // Left and top, and the width and height derived from the second edges, are each
            // divided by the scale and rounded, then the rectangle's edges are written back. Left
            // 10 and right 50 with scale 2 give left 5 and width 20.
            var rect = new Rectangle((int)Math.Round(smobject.GetLeft2() / scaleWidth), (int)Math.Round(smobject.GetTop2() / scaleHeight), (int)Math.Round((smobject.GetRight2() - smobject.GetLeft2()) / scaleWidth), (int)Math.Round((smobject.GetBottom2() - smobject.GetTop2()) / scaleHeight));
            smobject.SetLeft2(rect.Left);
            smobject.SetRight2(rect.Right);
            smobject.SetTop2(rect.Top);
            smobject.SetBottom2(rect.Bottom);
            return rect;
        }

        private static void ResizeTextTransform(PsdLayer image, double scaleWidth, double scaleHeight)
        {
            // Only text layers change. A copy of the transform matrix is resized about the layer
            // centre, each half rounded with Math.Round, and written back.
            var textLayer = image as TextLayer;
            if (textLayer == null)
            {
                return;
            }

            var transform = new ImageTransform((int)Math.Round(image.Width / 2.0), (int)Math.Round(image.Height / 2.0));
            transform.SetMatrix((double[])textLayer.GetTransformMatrix().Clone());
            transform.Resize(scaleWidth, scaleHeight, ResizeType.None);
            textLayer.SetTransformMatrix(transform.GetResultMatrix());
        }

        private static void TrackLoad(PsdLayer image, Argb32PixelBuffer cloner)
        {
            // Does nothing unless Bounds.dqvu is true. Otherwise it reports progress under a key
            // that XORs the tracker's and the layer's hash codes, then passes the bounds and the
            // buffer to NotifyLoad.
            if (!image.Bounds.dqvu)
            {
                return;
            }

            var tracker = ImageLoadTracker.GetInstance();
            tracker.NotifyProgress(image, tracker.GetHashCode() ^ image.GetHashCode());
            tracker.NotifyLoad(image, image.Bounds, cloner);
        }

        /// <summary>
        /// Maps a source position to its index in the transformed data.
        /// </summary>
        /// <param name="x">Column index.</param>
        /// <param name="y">Row index.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <returns>Index for data container.</returns>
        private static int FlipXIndex(int x, int y, int width, int height)
        {
            // With width 4, position (0,2) maps to 3 + 2*4 = 11: same row, mirrored column.
            var flippedX = width - x - 1;
            var flippedY = y;
            return flippedX + (flippedY * width);
        }

        /// <summary>
        /// Maps a source position to its index in the transformed data.
        /// </summary>
        /// <param name="x">Column index.</param>
        /// <param name="y">Row index.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <returns>Index for data container.</returns>
        private static int FlipYIndex(int x, int y, int width, int height)
        {
            // With width 4 and height 3, position (1,0) maps to 1 + 2*4 = 9: same column, last
            // row.
            var flippedX = x;
            var flippedY = height - y - 1;
            return flippedX + (flippedY * width);
        }

        /// <summary>
        /// Maps a source position to its index in the transformed data.
        /// </summary>
        /// <param name="x">Column index.</param>
        /// <param name="y">Row index.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <returns>Index for data container.</returns>
        private static int FlipXYIndex(int x, int y, int width, int height)
        {
            // With width 4 and height 3, position (0,0) maps to 3 + 2*4 = 11, the last element.
            var flippedX = width - x - 1;
            var flippedY = height - y - 1;
            return flippedX + (flippedY * width);
        }

        /// <summary>
        /// Maps a source position to its index in the transformed data.
        /// </summary>
        /// <param name="x">Column index.</param>
        /// <param name="y">Row index.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <returns>Index for data container.</returns>
        private static int Rotate270Index(int x, int y, int width, int height)
        {
            // width and height here are the output size. For a 4x3 source, RemapMask passes 3 and
            // 4, so (0,0) maps to 0 + 3*3 = 9, the first column of the last row.
            var flippedX = y;
            var flippedY = height - x - 1;
            return flippedX + (flippedY * width);
        }

        /// <summary>
        /// Maps a source position to its index in the transformed data.
        /// </summary>
        /// <param name="x">Column index.</param>
        /// <param name="y">Row index.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <returns>Index for data container.</returns>
        private static int Rotate270FlipXIndex(int x, int y, int width, int height)
        {
            // With output size 3x4, source (0,0) maps to 2 + 3*3 = 11, the last element.
            var flippedX = width - y - 1;
            var flippedY = height - x - 1;
            return flippedX + (flippedY * width);
        }

        /// <summary>
        /// Maps a source position to its index in the transformed data.
        /// </summary>
        /// <param name="x">Column index.</param>
        /// <param name="y">Row index.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <returns>Index for data container.</returns>
        private static int TransposeIndex(int x, int y, int width, int height)
        {
            // With output size 3x4, source (1,0) maps to 0 + 1*3 = 3: source column becomes output
            // row.
            var flippedX = y;
            var flippedY = x;
            return flippedX + (flippedY * width);
        }

        /// <summary>
        /// Maps a source position to its index in the transformed data.
        /// </summary>
        /// <param name="x">Column index.</param>
        /// <param name="y">Row index.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <returns>Index for data container.</returns>
        private static int Rotate90Index(int x, int y, int width, int height)
        {
            // With output size 3x4, source (0,0) maps to 2, the last column of the first row.
            var flippedX = width - y - 1;
            var flippedY = x;
            return flippedX + (flippedY * width);
        }

        private static Rectangle TransformBounds(RectangleTransform rc, RotateFlipType rotateFlipType, Point p)
        {
            // Rotate-flips the rectangle already set as rc's source, then shifts the result by p.
            rc.RotateFlip(rotateFlipType);
            var r = rc.GetResultBounds();
            return new Rectangle(r.Left + p.X, r.Top + p.Y, r.Width, r.Height);
        }

        private static void ApplyTransformedBounds(PsdLayer image, Argb32PixelBuffer cloner, RectangleTransform rc, RotateFlipType rotateFlipType,
            Point p)
        {
            // Returns without changing the bounds unless GetBounds().dqvu is true. Otherwise it
            // repeats the tracker notifications, sets the layer bounds to the rotate-flipped
            // rectangle shifted by p, and passes the new size and the buffer to NotifyTransformed.
            if (!image.GetBounds().dqvu)
            {
                return;
            }

            var tracker = ImageLoadTracker.GetInstance();
            tracker.NotifyProgress(image, tracker.GetHashCode() ^ image.GetHashCode());
            tracker.NotifyLoad(image, image.Bounds, cloner);
            // rc was already used by RotateFlipMasks, so its source must be reset to the layer
            // bounds first.
            rc.SetSourceBounds(image.GetBounds());
            rc.RotateFlip(rotateFlipType);
            var r = rc.GetResultBounds();
            image.SetBounds(new Rectangle(r.Left + p.X, r.Top + p.Y, r.Width, r.Height));
            NotifyTransformed(image, image.Width, image.Height, cloner);
        }

        private static void NotifyTransformed(PsdLayer image, int oldWidth, int oldHeight, Argb32PixelBuffer oldPixels)
        {
            // Hands the layer, the two sizes and the buffer as one object array to nzs on the
            // shared script engine, together with the resource stream and an empty string.
            var parameters = new object[] { image, oldWidth, oldHeight, oldPixels };
            ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), string.Empty, parameters);
        }

        private static void RotateFlipTextTransform(PsdLayer image, RotateFlipType rfType)
        {
            // Text layers only. A copy of the matrix is rotate-flipped about the centre, using
            // integer halves. A width of 103 therefore gives 51 here, while ResizeTextTransform's
            // Math.Round gives 52.
            var textLayer = image as TextLayer;
            if (textLayer == null)
            {
                return;
            }

            var transform = new ImageTransform(image.Width / 2, image.Height / 2);
            transform.SetMatrix((double[])textLayer.GetTransformMatrix().Clone());
            transform.RotateFlip(rfType);
            textLayer.SetTransformMatrix(transform.GetResultMatrix());
        }

        private static void RotateFlipVectorPaths(PsdLayer image, RotateFlipType rfType)
        {
            // Runs only when the layer has a ByteBlockRecordBase resource. VectorPathScaler is
            // built with the layer's current width and height.
            if (image.GetResource(typeof(ByteBlockRecordBase)) is ByteBlockRecordBase vector)
            {
                VectorPathScaler vf = new VectorPathScaler(vector, image.Width, image.Height);
                vf.RotateFlip(rfType);
            }
        }

        private static void RotateFlipPixels(PsdLayer image, Argb32PixelBuffer cloner, RotateFlipType rotateFlipType,
            Selector2<int, int, int, int, int> get, Point p, Point q, bool swap)
        {
            // Order matters: TrackLoad, then the masks, then the layer bounds. The same
            // RectangleTransform, seeded with p, serves both later steps, and each resets its
            // source before use. q is added to every transformed rectangle.
            TrackLoad(image, cloner);
            var rc = new RectangleTransform(p.X, p.Y);
            RotateFlipMasks(image, rc, rotateFlipType, get, q, swap);
            ApplyTransformedBounds(image, cloner, rc, rotateFlipType, q);
        }

        private static void RotateFlipMasks(PsdLayer image, RectangleTransform rc, RotateFlipType rotateFlipType, Selector2<int, int, int, int, int> get, Point q, bool swap)
        {
            var imaageData = image.GetLayerMask();
            // Returns when there is no mask or its data is null or empty.
            if (imaageData == null || imaageData.GetData() == null || imaageData.GetData().Length == 0)
            {
                return;
            }

            // For a BoundedRecord, GetData2 is remapped using the size of GetBounds4 and written
            // to channel -3, and the second bounds are set from the transformed GetBounds4. The
            // ordinary mask data below is handled in every case.
            var smo = imaageData as BoundedRecord;
            if (smo != null)
            {
                var updateBounds = smo.GetBounds4();
                // vw and vh are the source size the loop walks; w and h are the output size,
                // swapped for the 90 and 270 degree cases.
                GetTargetSize(updateBounds.Size, swap, out int vw, out int vh, out int w, out int h);
                var srcCopy2 = RemapMask(get, vw, vh, w, h, smo.GetData2());
                smo.SetData2(srcCopy2);
                rc.SetSourceBounds(smo.GetBounds4());
                var smobjectBounds = TransformBounds(rc, rotateFlipType, q);
                smo.SetBounds2(smobjectBounds);
                UpdateChannelData(image, w, h, srcCopy2, -3);
            }

            var bounds = imaageData.GetBounds();
            // newX and newY receive the output width and height, which UpdateChannelData uses for
            // channel -2.
            GetTargetSize(bounds.Size, swap, out int newWidth, out int newHeight, out int newX, out int newY);
            var srcCopy = RemapMask(get, newWidth, newHeight, newX, newY, imaageData.GetData());
            imaageData.SetData(srcCopy);
            UpdateChannelData(image, newX, newY, srcCopy, -2);
            rc.SetSourceBounds(imaageData.GetBounds());
            var layerImageRect = TransformBounds(rc, rotateFlipType, q);
            imaageData.SetBounds(layerImageRect);
        }

        private static void GetTargetSize(Size size, bool swap, out int vw, out int vh, out int w, out int h)
        {
            // Size 4x3 with swap gives vw 4, vh 3, w 3, h 4. Without swap, w and h stay 4 and 3.
            vw = size.Width;
            vh = size.Height;
            if (swap)
            {
                w = size.Height;
                h = size.Width;
            }
            else
            {
                w = size.Width;
                h = size.Height;
            }
        }

        private static byte[] RemapMask(Selector2<int, int, int, int, int> get, int vw, int vh, int w, int h, byte[] rmask)
        {
            // Walks the source row by row and writes each byte to the index the selector gives for
            // the output size, so source byte j*vw+i lands at get(i, j, w, h). The output array
            // has the input's length.
            var raster1X = 0;
            var raster1Y = 0;
            var k = 0;
            var dmask = new byte[rmask.Length];
            for (var j = 0; j < vh; j++)
            {
                for (var i = 0; i < vw; i++)
                {
                    var index = get(i + raster1X, j + raster1Y, w, h);
                    dmask[index] = rmask[k++];
                }
            }

            return dmask;
        }

        /// <summary>
        /// Makes the new point of image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="rotateFlipType">Type of the rotate flip.</param>
        /// <returns></returns>
        private static Point GetRotatedOffset(PsdLayer image, RotateFlipType rotateFlipType)
        {
            var container = image.GetLayerMask();
            var fgsMask = container as BoundedRecord;
            // Picks the rectangle: GetBounds4 if the mask is a BoundedRecord, else the mask's
            // bounds, else the layer bounds. Only its right and bottom edges feed
            // MapRotateFlipPoint.
            var rect = fgsMask != null ? fgsMask.GetBounds4() : (container != null ? container.GetBounds() : image.Bounds);
            return RotateFlipTransform.MapRotateFlipPoint(rect.Right, rect.Bottom, rotateFlipType);
        }

        private void ResizeCore(int newWidth, int newHeight, double scaleWidth, double scaleHeight, ResizeType resizeType)
        {
            // Masks and the text transform are resized once, on imageInstance, and only when both
            // scales exceed 1e-7 in magnitude. A zero or near-zero scale skips them, but the
            // layers are still resized below.
            if (Math.Abs(scaleWidth) > 1.0e-7 && Math.Abs(scaleHeight) > 1.0e-7)
            {
                ResizeMasks(imageInstance, scaleWidth, scaleHeight);
                ResizeTextTransform(imageInstance, scaleWidth, scaleHeight);
            }

            // Group path: members are widened to the union, resized to newWidth by newHeight with
            // the shared crop rectangle, and trimmed.
            var isValidMessageStore = (rasterCachedMessageStore != null) && (rasterCachedMessageStore.GetIndex(imageInstance) > 0);
            if (isValidMessageStore)
            {
                var groupIndex = rasterCachedMessageStore.GetIndex(imageInstance);
                var arrayOfRasterCachedMessage = rasterCachedMessageStore.GetGroup(groupIndex);
                var rotatedBounds = BoundsOfAllMessages(arrayOfRasterCachedMessage);
                foreach (var rasterCachedMessage in arrayOfRasterCachedMessage)
                {
                    if (rasterCachedMessage.Bounds.IsEmpty)
                    {
                        continue;
                    }

                    // Every member is widened to the same union first, so all of them enter
                    // ResizeLayer with the same size and get the same scale factors.
                    FitToBounds(rasterCachedMessage, rotatedBounds);
                    ResizeLayer(rasterCachedMessage, newWidth, newHeight, resizeType, cropRectangle);
                    TrimTransparent(rasterCachedMessage);
                }
            }
            else
            {
                ResizeLayer(imageInstance, newWidth, newHeight, resizeType, cropRectangle);
            }
        }
    }
}
