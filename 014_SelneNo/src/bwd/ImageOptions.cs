/*
 * Holds image settings (a header, a quality from 0 to 100, an enabled flag and a pixel format) and
 * applies them by passing itself as a one-element array to ImageHelper.ApplyOptions for a raster
 * image or document. The parameterless constructor builds a header and sets defaults through the
 * setters. The other constructor takes a header and calls Apply. Copy and Clone are shallow, so
 * copies share the same header object.
 */
using SelneNo;

namespace bwd
{
    internal abstract partial class ImageOptions : System.ICloneable
    {
        internal ImageOptions()
        {
            header = new ImageHeader(new ByteSource(new byte[] { 0 }), new ByteSource(StringResolver.Resolve(1600979630)), StringResolver.Resolve(1601165991), new ImageFilter[0]);
            SetQuality(100d);
            SetEnabled(true);
            SetPixelFormat(PixelFormat.Default);
        }

        internal ImageOptions(ImageHeader a)
        {
            header = a;
            Apply();
        }


        public bool IsEnabled()
        {
            return enabled;
        }

        public void SetEnabled(bool a)
        {
            enabled = a;
        }


        public double GetQuality()
        {
            return quality;
        }

        public void SetQuality(double a)
        {
            // Both bounds are inclusive: 0 and 100 pass, while 100.5 or -1 throws.
            if (a < 0 || a > 100)
            {
                throw new System.ArgumentException(StringResolver.Resolve(1600979645));
            }

            quality = a;
        }


        public PixelFormat GetPixelFormat()
        {
            return pixelFormat;
        }

        public void SetPixelFormat(PixelFormat a)
        {
            pixelFormat = a;
        }


        public virtual void Apply(RasterImage a)
        {
            // Wrapping only this instance means the helper applies just these options.
            ImageHelper.ApplyOptions(a, new ImageOptions[] { this });
        }

        public virtual void Apply(ImageDocument a)
        {
            ImageHelper.ApplyOptions(a, new ImageOptions[] { this });
        }


        public ImageOptions Copy()
        {
            return (ImageOptions)MemberwiseClone();
        }

        object System.ICloneable.Clone()
        {
            return MemberwiseClone();
        }
    }
}
