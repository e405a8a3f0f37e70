using SelneNo.MagicWand.ImageMasks;

namespace SelneNo.MagicWand
{
    /// <summary>
    /// <see cref="RasterImage"/> extensions.
    /// </summary>
    public static class RasterImageExtension
    {
        /// <summary>
        /// Selects mask.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>Image mask.</returns>
        [ImageOperation]
        public static ImageBitMask SelectMask(RasterImage source, MagicWandSettings settings = null) => 
            MagicWandTool.Select(source, settings);

        /// <summary>
        /// Applies the mask to image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="mask">The mask.</param>
        [ImageOperation]
        public static void ApplyMask(RasterImage image, IImageMask mask)
        {
            // ImageMask.Apply and ApplyTo both reach this call, so every IImageMask implementation
            // is applied the same way, with the image first and the mask second.
            BridgeInvoker invoker = Resources.GetInvoker();
            invoker.InvokeAction(Resources.OpenResource(), "mkcjY1,CW5", new object[] { image, mask });
        }
    }
}
