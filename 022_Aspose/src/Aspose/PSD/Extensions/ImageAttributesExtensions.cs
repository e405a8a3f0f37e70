namespace Aspose.PSD.Extensions
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Extension methods of <see cref="ImageAttributes"/>
    /// </summary>
    public static class ImageAttributesExtensions
    {
        /// <summary>
        /// Gets the System.Drawing version of instance from <paramref name="imageAttributes"/>.
        /// </summary>
        /// <param name="imageAttributes">A <see cref="ImageAttributes"/> instance to get version for Gdi.</param>
        /// <returns><see cref="System.Drawing.Imaging.ImageAttributes"/> for Gdi, or null when <paramref name="imageAttributes"/> is null</returns>
        public static System.Drawing.Imaging.ImageAttributes ToGdiImageAttributes(this ImageAttributes imageAttributes)
        {
            // Returns the wrapped GDI+ object held in the instance's field rather than a new copy,
            // so any change made to the result also changes this instance.
            System.Drawing.Imaging.ImageAttributes result = 
                null;
            
            // A null source yields null instead of throwing, so callers can pass optional
            // attributes straight through.
            if(imageAttributes != null)
                result = imageAttributes.imageAttributes;

            return result;
        }
    }
}
