using System;

namespace SelneNo.MagicWand.ImageMasks
{
    /// <summary>
    /// Image mask base class.
    /// </summary>
    public abstract class ImageMask : IImageMask, ICloneable
    {
        /// <summary>
        /// Gets selection area bounds.
        /// </summary>
        /// <value>
        /// Bounds.
        /// </value>
        public abstract Rectangle SelectionBounds { get; }
        
        /// <summary>
        /// Set only by derived classes through the protected setter. Apply and the settings-only
        /// Union, Subtract, Intersect and ExclusiveDisjunction overloads need it to be non-null.
        /// </summary>
        private RasterImage source;
        /// <summary>
        /// Width and Height define the mask's coordinate space and Bounds. A derived indexer may
        /// reject coordinates outside it, as RectangleMask does.
        /// </summary>
        private int imageWidth;
        private int imageHeight;
        
        /// <summary>
        /// Overridable indexer.
        /// </summary>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <value>
        /// A value indicating whether pixel is selected or not.
        /// </value>
        public abstract bool this[int x, int y] { get; }

        /// <summary>
        /// Inflates the specified mask by the specified size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns>Inflated mask.</returns>
        public abstract ImageMask Inflate(int size);

        /// <summary>
        /// Crops the specified mask by the specified rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>Cropped mask.</returns>
        public abstract ImageMask Crop(Rectangle rectangle);

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Copy.</returns>
        public abstract object Clone();

        /// <summary>
        /// Source is left null here. A mask has no image until a derived class assigns one through
        /// the protected setter.
        /// </summary>
        protected ImageMask(int width, int height)
        {
            // For RectangleMask these are the rectangle's Right and Bottom rather than an image
            // size. For example, x 10 and width 20 give Width 30.
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public RasterImage Source
        {
            get => this.source;
            protected set => this.source = value;
        }

        /// <summary>
        /// Gets the width of the image.
        /// </summary>
        /// <value>
        /// The width of the image.
        /// </value>
        public int Width
        {
            get => this.imageWidth;
            protected set => this.imageWidth = value;
        }

        /// <summary>
        /// Gets the height of the image.
        /// </summary>
        /// <value>
        /// The height of the image.
        /// </value>
        public int Height
        {
            get => this.imageHeight;
            protected set => this.imageHeight = value;
        }

        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <value>
        /// The bounds.
        /// </value>
        public Rectangle Bounds => new Rectangle(0, 0, Width, this.Height);

        /// <summary>
        /// Crops the mask using the specified rectangle size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns>Cropped mask.</returns>
        public ImageMask Crop(Size size) => this.Crop(new Rectangle(0, 0, size.Width, size.Height));

        /// <summary>
        /// Crops the mask using the specified rectangle.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Cropped mask.</returns>
        public ImageMask Crop(int width, int height) => this.Crop(new Rectangle(0, 0, width, height));
        /// <summary>
        /// Checks a mask value under the specified cursor position.
        /// </summary>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <returns>State of the point.</returns>
        public bool IsOpaque(int x, int y) => this[x, y];

        /// <summary>
        /// Checks a mask value under the specified cursor position.
        /// </summary>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <returns>State of the point.</returns>
        public bool IsTransparent(int x, int y) => !this[x, y];

        /// <summary>
        /// Returns 255 if pixel selected and 0 if not.
        /// </summary>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <returns>A value indicating whether pixel is selected or not.</returns>
        public byte GetByteOpacity(int x, int y) => this[x, y] ? (byte) 255 : (byte) 0;

        /// <summary>
        /// Gets the feathered.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>Feathered image mask.</returns>
        public ImageGrayscaleMask GetFeathered(FeatheringSettings settings = null) => 
            FeatherMaskBuilder.Feather(this, settings);

        /// <summary>
        /// Applies the mask to the image.
        /// </summary>
        /// <exception cref="System.NullReferenceException">The mask is not associated with any image</exception>
        public void Apply()
        {
            // With no attached image, Apply fails with a NullReferenceException. Its inner
            // exception names Source, because there is no argument to blame.
            if (this.Source == null)
                throw new NullReferenceException(
                    "The mask is not associated with any image",
                    new NullReferenceException("Source"));

            // Apply and ApplyTo share this one path, so the only difference between them is which
            // image receives the mask.
            RasterImageExtension.ApplyMask(this.Source, this);
        }

        /// <summary>
        /// Applies mask to the specified image.
        /// </summary>
        /// <param name="image">The image.</param>
        public void ApplyTo(RasterImage image)
        {
            // ApplyTo ignores Source. A mask can therefore be applied to any image, not only the
            // one it was selected on.
            if (image == null)
                throw new ArgumentNullException(nameof(image));

            RasterImageExtension.ApplyMask(image, this);
        }

        /// <summary>
        /// Inverts mask.
        /// </summary>
        /// <returns>New bitmask.</returns>
        public ImageBitMask Invert() => !this;

        /// <summary>
        /// Makes union with additional mask.
        /// </summary>
        /// <param name="mask">Mask to union.</param>
        /// <returns>Combined mask.</returns>
        public ImageBitMask Union(ImageMask mask) => this + mask;

        /// <summary>
        /// Makes union with selection calculated with specified settings.
        /// </summary>
        /// <param name="settings">Magic wand settings.</param>
        /// <returns>Combined mask.</returns>
        public ImageBitMask Union(MagicWandSettings settings) => this.Union(this.GetSourceImageToApply(), settings);

        /// <summary>
        /// Makes union with calculated with specified settings for the specified image selection.
        /// </summary>
        /// <param name="image">Image to calculate selection for.</param>
        /// <param name="settings">Magic wand settings.</param>
        /// <returns>Combined mask.</returns>
        public ImageBitMask Union(RasterImage image, MagicWandSettings settings) => 
            this + MagicWandTool.Select(image, settings);

        /// <summary>
        /// Subtracts the specified mask.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <returns>The subtracted mask.</returns>
        public ImageBitMask Subtract(ImageMask mask) => this - mask;

        /// <summary>
        /// Subtracts the selection calculated using specified settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>The subtracted mask.</returns>
        public ImageBitMask Subtract(MagicWandSettings settings) => 
            this.Subtract(this.GetSourceImageToApply(), settings);

        /// <summary>
        /// Subtracts the selection for the specified image through specified settings.
        /// </summary>
        /// <param name="image">Image to calculate selection for.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>The subtracted mask.</returns>
        public ImageBitMask Subtract(RasterImage image, MagicWandSettings settings) =>
            this - MagicWandTool.Select(image, settings);

        /// <summary>
        /// Intersects the specified mask.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <returns>Masks intersection.</returns>
        public ImageBitMask Intersect(ImageMask mask) => this * mask;

        /// <summary>
        /// Intersect with selection calculated for settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>Masks intersection.</returns>
        public ImageBitMask Intersect(MagicWandSettings settings) => 
            this.Intersect(this.GetSourceImageToApply(), settings);

        /// <summary>
        /// Intersects the selection, calculated for additional image and specified settings with existing mask.
        /// </summary>
        /// <param name="image">Image to calculate selection for.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>Masks intersection.</returns>
        public ImageBitMask Intersect(RasterImage image, MagicWandSettings settings) => 
            this * MagicWandTool.Select(image, settings);

        /// <summary>
        /// Applies XOR operation and excludes same selected pixels in masks.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <returns>The combined mask.</returns>
        public ImageBitMask ExclusiveDisjunction(ImageMask mask) => this ^ mask;

        /// <summary>
        /// Applies XOR operation for existing mask and selection calculated for additional image.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>The combined mask.</returns>
        public ImageBitMask ExclusiveDisjunction(MagicWandSettings settings) => this.
            ExclusiveDisjunction(this.GetSourceImageToApply(), settings);

        /// <summary>
        /// Applies XOR operation between existing mask and mask, calculated through specified settings for additional image.
        /// </summary>
        /// <param name="image">Image to calculate mask for.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>The combined mask.</returns>
        public ImageBitMask ExclusiveDisjunction(RasterImage image, MagicWandSettings settings) =>
            this ^ MagicWandTool.Select(image, settings);

        /// <summary>
        /// Used by the settings-only overloads. They fail the same way as Apply when no image is
        /// attached, before any selection is computed.
        /// </summary>
        private RasterImage GetSourceImageToApply()
        {
            if (this.Source == null)
                throw new NullReferenceException(
                    "The mask is not associated with any image",
                    new NullReferenceException("Source"));

            return this.Source;
        }
        
        /// <summary>
        /// Performs an explicit conversion from <see cref="SelneNo.MagicWand.ImageMasks.ImageMask"/> to <see cref="SelneNo.MagicWand.ImageMasks.ImageGrayscaleMask"/>.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <returns>The result of the conversion.</returns>
        public static explicit operator ImageGrayscaleMask(ImageMask mask) => ImageGrayscaleMask.FromImageMask(mask);

        /// <summary>
        /// Inverses the specified mask.
        /// </summary>
        /// <param name="a">a.</param>
        /// <returns>Inversed result of the specified mask.</returns>
        public static ImageBitMask operator !(ImageMask a) => 
            !(a is ImageBitMask ? a as ImageBitMask : ImageBitMask.FromMask(a));

        /// <summary>
        /// Implements the + operator.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns>The result of the operator.</returns>
        public static ImageBitMask operator +(ImageMask a, ImageMask b)
        {
            // Each operand is used as is when it is already an ImageBitMask. Otherwise it is
            // converted with FromMask. The result is the + of two ImageBitMask values.
            ImageBitMask bitMask2 = b as ImageBitMask;
            return (a is ImageBitMask bitMask3 ? bitMask3 : ImageBitMask.FromMask(a)) 
                   + (bitMask2 ?? ImageBitMask.FromMask(b));
        }

        /// <summary>
        /// Implements the - operator.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns>The result of the operator.</returns>
        public static ImageBitMask operator -(ImageMask a, ImageMask b)
        {
            // Order matters here. The result keeps the pixels of a that are not selected in b, so
            // a - b differs from b - a.
            ImageBitMask bitMask2 = b as ImageBitMask;
            return (a is ImageBitMask bitMask4 ? bitMask4 : ImageBitMask.FromMask(a))
                   - (bitMask2 ?? ImageBitMask.FromMask(b));
        }

        /// <summary>
        /// Implements the * operator.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns>The result of the operator.</returns>
        public static ImageBitMask operator *(ImageMask a, ImageMask b)
        {
            // Same conversion rule as +. The result is selected only where both masks are
            // selected.
            ImageBitMask bitMask2 = b as ImageBitMask;
            return (a is ImageBitMask bitMask5 ? bitMask5 : ImageBitMask.FromMask(a))
                   * (bitMask2 ?? ImageBitMask.FromMask(b));
        }

        /// <summary>
        /// Implements the ^ operator.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns>The result of the operator.</returns>
        public static ImageBitMask operator ^(ImageMask a, ImageMask b)
        {
            // Same conversion rule as +. Pixels selected in both masks, or in neither, come out
            // unselected.
            ImageBitMask bitMask2 = b as ImageBitMask;
            return (a is ImageBitMask bitMask6 ? bitMask6 : ImageBitMask.FromMask(a)) 
                   ^ (bitMask2 ?? ImageBitMask.FromMask(b));
        }
    }
}
